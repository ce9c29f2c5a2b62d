/*
 * Second stage of a skill: an explosion object that plays its sound, applies the skill to
 * characters it touches and removes itself when its particle lifetime ends. SkillSpell creates it
 * and sets SkillCfg and Owner right after adding the component, before Start reads them.
 */
using UnityEngine;






public class SkillExplosion : MonoBehaviour
{
    #region Public Variants
    public Character Owner { get; set; }

    public DBC_SKILL_CFG SkillCfg { get; set; }
    public DBC_PARTICLE SkillParticle { get; set; }
    #endregion

    #region Private Variants

    float MaxLifeTime;
    float startTime = 0f;

    #endregion
    #region MonoBehaviour Functions
    void Start()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
        SkillParticle = SkillCfg.GetParticle();
        // The lifetime comes from the particle's second-stage entry and is measured on
        // TimeSystem's clock.
        MaxLifeTime = SkillParticle.particle2MaxLife;
        PlayAudio();
    }

    void PlayAudio()
    {
        if (this.audio == null)
        {
            Utility.addComponent<AudioSource>(gameObject);
        }

        if (this.audio.clip == null || this.audio.clip.name != SkillParticle.particle2AudioName)
        {
            this.audio.clip = GameGoManager.Instance.GetAudioByName(SkillParticle.particle2AudioName);
        }

        this.audio.Play();
    }
    void Update()
    {
        float TNow = TimeSystem.Instance.GetTimeNow();

        if (TNow - startTime >= MaxLifeTime)
        {
            GameObjectManager.Instance.DestroyObject(this.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        Crash(collision.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        Crash(other.gameObject);
    }

    void Crash(GameObject obj)
    {
        Character ch = obj.GetComponent<Character>();
        if (ch != null)
        {
            ch.OnSkillEnter(SkillCfg, Owner);
            // Disabling the collider after the first character hit means later contacts no longer
            // reach Crash.
            if (this.collider != null) this.collider.enabled = false;
        }
    }
    #endregion
}
