/*
 * Advances child particle systems by real elapsed time and sets child animation speeds from
 * bullet-time state. Each running frame it simulates every child ParticleSystem by the real
 * seconds since the last frame, and sets every animation state's speed to
 * NormalInverBulletTimeScale while bullet time is playing, otherwise 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayParticleNormalSpeed : MonoBehaviour
{
    float lastInterval;
    float deltaTime;
	List<ParticleEmitter> emitters;
	List<Particle> allParticles;
    ParticleSystem[] allSystem;
    Animation[] allAnim = null;

	void Start ()
    {
        lastInterval = Time.realtimeSinceStartup;
		emitters = new List<ParticleEmitter>();
		allParticles = new List<Particle>();
		allSystem = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        allAnim = this.gameObject.GetComponentsInChildren<Animation>();
	}

	void Update () 
	{
        if (!GameInfoManager.Instance.IsGameRuning())
        {
            // Moving the timestamp while the game is not running keeps paused time from being
            // simulated in one burst on resume.
            lastInterval = Time.realtimeSinceStartup;
            return;
        }

        // Real time since startup does not follow Time.timeScale, so the particles advance by
        // wall-clock time.
        deltaTime = Time.realtimeSinceStartup - lastInterval;
		if( allSystem != null )
		{
            foreach ( ParticleSystem system in allSystem )
            {
                system.Simulate( deltaTime, true, false );
            }
		}

        foreach (Animation anim in allAnim)
        {
            foreach (AnimationState state in anim)
            {
                state.speed = BulletTimeSystem.Instance.IsPlaying ? BulletTimeSystem.NormalInverBulletTimeScale : 1f;
            }
        }

        lastInterval = Time.realtimeSinceStartup;
	}
}
