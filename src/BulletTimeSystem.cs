/*
 * Runs a singleton slow-motion mode. Play lowers Unity's time scale to BulletTimeScale and scales
 * the physics step with it. Tick then drains TimeEnergy by real elapsed seconds while speeding the
 * player's animator back up, and Stop restores normal timing. InitScript must bind the UI script
 * before Play, Stop or the energy-adding methods run, because they call it without a null check.
 * Reset refills energy to MaxEnergy at level start, and combo hits refill it through
 * AddPercentEnergy.
 */
using UnityEngine;

public class BulletTimeSystem
{
    public bool IsPlaying { set; get; }
    public float TimeEnergy { set; get; }
    const float MaxEnergy = 10f;
    public const float BulletTimeScale = 0.1f;
    public const float InverBulletTimeScale = 5f; 
    public const float NormalInverBulletTimeScale = 1 / 0.15f; 

    float startTime, lastTickTime;
    UpdateBulletTime uiScript;
    private float NormalTimeScale = 1.0f;
    private float NormalFixedDeltaTime = 0.02f;
    private GameObject particle;
    string bulletTimeParticle = "zidanshijian_buff";
    private const float zoomTarget = 0.2f;
    public static readonly BulletTimeSystem Instance = new BulletTimeSystem();

    public void Play()
    {
        // Refuses to start with no energy left, or while the camera is still running its
        // bullet-time animation.
        if (TimeEnergy <= 0 || SceneCamera.Instance.IsPlayingBulletTimeAnim())
            return;

        // Real time is used because Time.time slows down with timeScale; lastTickTime is the point
        // from which Tick measures the drain.
        startTime = Time.realtimeSinceStartup;
        lastTickTime = startTime;
        IsPlaying = true;
        Time.timeScale = BulletTimeScale;
        // Keeps the physics step in proportion to timeScale: 0.02 * 0.1 = 0.002 seconds, so
        // physics still takes the same number of steps per scaled second.
        Time.fixedDeltaTime = NormalFixedDeltaTime * Time.timeScale;
        uiScript.ShowStopState();
        SceneCamera.Instance.Set2BulletTimeCamera();

        //buff特效
        particle = GameGoManager.Instance.GetParticleByName(bulletTimeParticle);

        // The particle is placed at the player and then parented to it, so it follows the player
        // until Stop destroys it.
        particle.transform.position = PlayerManager.Instance.CurrentPlayer.getRealPosition() + new Vector3(0,BulletTimeScale,0);
        particle.transform.parent = PlayerManager.Instance.CurrentPlayer.transform;
    }

    public float GetNormalDeltaTime()
    {
        // Multiplies the slowed deltaTime by InverBulletTimeScale, e.g. 0.01 * 5 = 0.05.
        return Time.deltaTime * InverBulletTimeScale;
    }

    public void Reset()
    {
        TimeEnergy = MaxEnergy;
        startTime = 0;
        IsPlaying = false;
        Time.timeScale = NormalTimeScale;
        Time.fixedDeltaTime = NormalFixedDeltaTime;
        UpdateUI();
    }

    public void InitScript()
    {
        if (uiScript == null)
        {
            uiScript = UIGoManager.Instance.UpdateBulletTimeScript;
            uiScript.Reset(TimeEnergy, MaxEnergy);
        }
    }

    public void Tick()
    {
        if (IsPlaying)
        {
            // The drain uses unscaled seconds, so a full 10 energy lasts about 10 real seconds
            // whatever the time scale.
            float costTime = Time.realtimeSinceStartup - lastTickTime;
            lastTickTime = Time.realtimeSinceStartup;
            TimeEnergy -= costTime;
            UpdateUI();
            if (TimeEnergy <= 0 || PlayerManager.Instance.CurrentPlayer == null)
            {
                Stop();
            }
            //主角跑的是另外动画
            else if (PlayerManager.Instance.CurrentPlayer.Animator.GetBool("Run"))
            {
                // A running player gets NormalInverBulletTimeScale (1 / 0.15, about 6.67) instead
                // of 5, so the run animation plays faster than the others.
                PlayerManager.Instance.CurrentPlayer.Animator.speed = NormalInverBulletTimeScale;
            }
            else
                PlayerManager.Instance.CurrentPlayer.Animator.speed = InverBulletTimeScale;

            if (SceneCamera.Instance.getZoom()!=zoomTarget)
            {
                // Each tick passes half the remaining difference between the current zoom and
                // zoomTarget to the camera's Zoom.
                SceneCamera.Instance.Zoom((SceneCamera.Instance.getZoom() - zoomTarget)*0.5f);
            }
        }
    }

    public void AddDefaultEnergy()
    {
        // Energy stops at MaxEnergy: at 9, adding 2 gives 10.
        if (TimeEnergy >= MaxEnergy) return;
        TimeEnergy += 2;
        if (TimeEnergy > MaxEnergy) TimeEnergy = MaxEnergy;
        uiScript.AddEnergy(TimeEnergy);
    }

    public void AddPercentEnergy(float percent)
    {
        if (TimeEnergy >= MaxEnergy) return;
        TimeEnergy += MaxEnergy * percent;
        if (TimeEnergy > MaxEnergy) TimeEnergy = MaxEnergy;
        uiScript.AddEnergy(TimeEnergy);
    }

    private void UpdateUI()
    {
        if (uiScript != null)
            uiScript.UpdateEnergy(TimeEnergy);
    }

    public void Stop()
    {
        IsPlaying = false;
        Time.timeScale = NormalTimeScale;
        Time.fixedDeltaTime = NormalFixedDeltaTime;
        uiScript.ShowPlayState();
        if (PlayerManager.Instance.CurrentPlayer != null && PlayerManager.Instance.CurrentPlayer.Animator != null)
        {
            PlayerManager.Instance.CurrentPlayer.Animator.speed = 1.0f;
        }
        SceneCamera.Instance.ExitBulletTimeCamera();

        if (particle != null)
        {
            // Destroying the particle ends the effect that Play attached to the player.
            GameObject.Destroy(particle);
        }
    }

    internal void TogglePlay()
    {
        if (IsPlaying)
        {
            Stop();
        }
        else
        {
            Play();
        }
    }
}
