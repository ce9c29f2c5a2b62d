/*
 * Cycles random thorn traps. Whenever no thorn is active it picks one at random and shows its
 * warning effect. After warnTime it raises the thorn for T seconds with a particle burst and
 * sound, holds it for stayTime, lowers it for T, and resets it. thorns, thornEffects and particles
 * are parallel arrays indexed together. On the level-finish event it removes the fence, replaces
 * the box with a bonus box and unregisters itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThornManager : MonoBehaviour 
{
    const float warnTime = 1f;

    const float T = 0.2f;

    const float stayTime = 1f;

    public GameObject boxFencing;

    public GameObject box;

	public GameObject[] thorns;

    Vector3[] thornPosition;

	public ParticleSystem[] particles;

    public GameObject[] thornEffects;

    public GameObject ThornSound;

	int currentIndex = -1;

	const float speed = 10.0f;

	GameObject currentThorn = null;

    bool particleActive = false;

    float time = 0.0f;

	// Use this for initialization
	void Start () 
    {
        CEventSystem.Instance.RegisterEventHandle( GAME_EVENT_ID.GE_FINISH_LEVEL, handleLevelEnd );
        // Start positions are saved so each thorn can be snapped back exactly, since frame-sized
        // up and down moves need not cancel out.
        thornPosition = new Vector3[ thorns.Length ];
		for( int i = 0 ; i < thorns.Length ; i ++ )
		{
			thorns[i].SetActive( false );
            thornPosition[ i ] = thorns[i].transform.position;
		}
		foreach( GameObject thorn in thornEffects )
		{
			thorn.SetActive ( false );
		}
	}
	
	// Update is called once per frame
	void Update () 
    {
        if ( currentThorn == null )
        {
            // The integer Random.Range excludes the upper bound, giving 0 to Length-1; the same
            // thorn may come up twice in a row.
            int index = UnityEngine.Random.Range( 0 , thorns.Length );
            currentThorn = thorns[index];
			currentThorn.SetActive(true);
			currentIndex = index;
			thornEffects[currentIndex].SetActive(true);
			particleActive = false;
			// The particle object stays hidden during the warning and is shown when the thorn
			// rises.
			particles[currentIndex].gameObject.SetActive(false);
		}
        else
        {
            float deltaTime = TimeSystem.Instance.GetDeltaTime();
            time += deltaTime;

            // With the defaults: warning 0–1 s, rise 1–1.2 s, hold 1.2–2.2 s, lower 2.2–2.4 s,
            // reset from 2.4 s. Rising at speed 10 for 0.2 s moves about 2 units.
            if ( time >= warnTime )
            {
                if ( time < warnTime + T )
                {
					thornEffects[currentIndex].SetActive(false);
					currentThorn.transform.position += Vector3.up * speed * deltaTime;
                    if ( !particleActive )
                    {
						particles[currentIndex].gameObject.SetActive(true);
						// Simulate(0) rewinds the system, so each rise plays the burst from its
						// start.
						particles[currentIndex].Simulate(0f);
                        particles[currentIndex].Play();
                        // The single sound object is reparented to the active particle so the
                        // sound plays at that thorn.
                        ThornSound.transform.parent = particles[currentIndex].transform;
                        ThornSound.transform.localPosition = Vector3.zero;
                        ThornSound.audio.Play();
                        particleActive = true;
                    }
                }
                else 
                {
                    if ( time >= warnTime + T + stayTime )
                    {
                        if ( time < warnTime + T + stayTime + T)
                        {
                            currentThorn.transform.position -= Vector3.up * speed * deltaTime;
                        }
                        else
                        {
                            // Snapping to the saved position removes drift, and clearing
                            // currentThorn makes the next Update pick a new thorn.
                            time = 0.0f;
                            currentThorn.transform.position = thornPosition[ currentIndex ];
                            currentThorn.SetActive( false );
                            currentThorn = null;
                        }
                    }
                }
            }
        }
	}

    public void handleLevelEnd(GAME_EVENT_ID gameEventId, List<string> vParam  )
    {
        GameObject.Destroy( boxFencing );
        BonusSystem.Instance.GenerateBonusBox( box.transform.position, box.transform.rotation );
        GameObject.Destroy( box );
        // Unregistering makes this a one-shot, so a later finish event does not destroy or spawn
        // again.
        CEventSystem.Instance.UnRegistEventHandle( GAME_EVENT_ID.GE_FINISH_LEVEL,  handleLevelEnd );
    }
}
