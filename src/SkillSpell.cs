/*
 * First stage of a skill, which lives until it touches something or its lifetime runs out. On
 * either event it tries to spawn a SkillExplosion from the particle's second-stage name. If that
 * works the spell is removed; otherwise a hit applies the skill straight to the character it
 * touched.
 */
using UnityEngine;

public class SkillSpell : MonoBehaviour
{
    #region Public Variants
    public Character Owner { get; set; }

    public DBC_SKILL_CFG SkillCfg { get; set; }
    public DBC_PARTICLE SkillParticle { get; set; }
    #endregion

    #region Private Variants

    /// <summary>
    /// Public so it can be set from outside; when SkillCfg is null, Start leaves it as set.
    /// </summary>
    public float MaxLifeTime;
    float startTime = 0f;

    #endregion
    #region MonoBehaviour Functions
    void Start()
    {
        startTime = TimeSystem.Instance.GetTimeNow();
        // Without a skill row there is no particle, no audio and no lifetime override.
        if (SkillCfg != null)
        {
            SkillParticle = SkillCfg.GetParticle();
            MaxLifeTime = SkillParticle.particle1MaxLife;
            PlayAudio();
        }      
    }

    void PlayAudio()
    {
        if (this.audio == null)
        {
            gameObject.AddComponent<AudioSource>();
        }

        // A null audio name keeps whatever clip is already there, and that clip is still played.
        if (SkillParticle.particle1AudioName != null)
        {
            if (this.audio.clip == null || this.audio.clip.name != SkillParticle.particle1AudioName)
            {
                this.audio.clip = GameGoManager.Instance.GetAudioByName(SkillParticle.particle1AudioName);
            }
        }

        this.audio.Play();
    }

    void Update()
    {
        float TNow = TimeSystem.Instance.GetTimeNow();

        if (TNow - startTime >= MaxLifeTime)
        {
            GenerateExplosion();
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
        if (obj == null)
        {
            return;
        }

        // An explosion takes over the damage; the spell only hits a character directly when no
        // explosion could be made and it has an Owner.
        if (GenerateExplosion())
        {
            GameObjectManager.Instance.DestroyObject(gameObject);
            Destroy(gameObject);
        }
        else
        {
            Character ch = obj.GetComponent<Character>();
            if (ch != null && Owner != null)
            {
                ch.OnSkillEnter(SkillCfg, Owner);
            }
        }
    }

    /// <summary>
    /// SkillCfg is checked first, so SkillParticle, which stays null without a row, is never read;
    /// returns true only once an explosion object exists.
    /// </summary>
    bool GenerateExplosion()
    {
        //generate explosion
        if (SkillCfg == null || string.IsNullOrEmpty(SkillParticle.particle2Name)) return false;

        GameObject explosionObj = GameGoManager.Instance.GetParticleByName(SkillParticle.particle2Name);
        
        if (explosionObj != null)
        {
            GameObject go = explosionObj;
            go.transform.position = gameObject.transform.position;
            SkillExplosion explosion = Utility.addComponent<SkillExplosion>(go);
            // Copying the layer lets the explosion collide with the same things the spell did.
            go.layer = gameObject.layer;
            explosion.SkillCfg = SkillCfg;
            explosion.Owner = Owner;
            return true;
        }
        return false;
    }
    #endregion
}
