/*
 * Provides the shared base for player and monster fighters: per-frame ticking of the AI and buff
 * managers, damage when an enemy weapon collider enters, ragdoll launch and recovery, floating,
 * heal effects, sounds and ground placement. Init must run before use, because it binds both
 * managers to this character, collects the ragdoll rigidbodies and creates the shadow that BeFly,
 * RestoreBeFly and Release rely on. The outOfControl flag is the main shared state. BeFly and
 * StartFloating set it and RestoreBeFly clears it, while getRealPosition and ForceOnFloor read it.
 * Stat getters and movement hooks throw until a subclass overrides them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour
{

    /// <summary>
    /// Trails switched as a group; enableWeapon turns them on and off together with the weapon
    /// colliders.
    /// </summary>
    public List<MeleeWeaponTrail> AllTrails = new List<MeleeWeaponTrail>();

    /// <summary>
    /// Receives this character in Init; BaseUpdate ticks it before buffManager on every frame the
    /// game is running.
    /// </summary>
    public AIManager aiManager = new AIManager();     //ai管理系统  
    public BuffManager buffManager = new BuffManager();

    /// <summary>
    /// 武器列表
    /// </summary>
    public List<Weapon> mWeaponList = new List<Weapon>();

    //动画组件
    protected Animator mAnimator;

    public Animator Animator
    {
        get { return mAnimator; }
        set { mAnimator = value; }
    }

    /// <summary>
    /// Searched by exact name in getLoactor, so it must be assigned before that call.
    /// </summary>
    public List<GameObject> LocatorList;

    /// <summary>
    /// Set by BeFly, StartFloating and StopState, and cleared by RestoreBeFly and
    /// StopState.release; while true, ForceOnFloor leaves the height alone and getRealPosition
    /// reads the ragdoll root.
    /// </summary>
    private bool outOfControl = false;

    private bool isHitBack = false;

    private Rigidbody[] allRigidbodys;

    private float floatingHeight;

    protected bool isFloating = false;

    /// <summary>
    /// Root of the ragdoll bones: its rigidbodies are gathered once in initRagdoll, it takes launch
    /// and floating impulses, and heal effects are parented to it.
    /// </summary>
    public GameObject ragdollRoot;

    /// <summary>
    /// Filled in initRagdoll and left null without a ragdollRoot, in which case enableRagdoll does
    /// nothing.
    /// </summary>
    private Rigidbody[] ragdollRigidbodys;

    private GameObject mShadowGameObject;

    public List<DBC_SKILL_CFG> allSkills { get; set; }

    private bool invincible = false;

    /// <summary>
    /// The base getter returns 0 and the setter discards the value, so a subclass must override
    /// both for IsDead and AddHp to mean anything.
    /// </summary>
    public virtual float CurrentHP
    {
        get { return 0; }
        set { }
    }

    public virtual float CurrentMP
    {
        get { return 0; }
        set { }
    }

    #region baseInterface

    public virtual void Release()
    {
        GameObjectManager.Instance.DestroyObject(mShadowGameObject);
    }

    /// <summary>
    /// Must run before the first BaseUpdate. The managers need Me, the ragdoll starts kinematic
    /// with colliders off, and the shadow is sized from the main collider.
    /// </summary>
    public virtual void Init()
    {
        aiManager.Me = this;
        buffManager.Me = this;
        initRagdoll();
        initShadow();
    }

    /// <summary>
    /// Ticks nothing and returns false while the game is not running, so a caller can tell whether
    /// this frame's update happened.
    /// </summary>
    public bool BaseUpdate()
    {
        if (GameInfoManager.Instance.IsGameRuning())
        {
            aiManager.Tick();
            buffManager.Tick();
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// 使用技能后，开启武器碰撞体
    /// </summary>
    protected void enableWeapon(bool enable, DBC_SKILL_CFG skill)
    {
        // A skill flagged not to use weapons leaves colliders and trails untouched; a null skill
        // still toggles them, which is how weapons are switched off.
        if (skill != null && !skill.EnableWeapon)
            return;

        foreach (Weapon w in mWeaponList)
        {
            if (w == null || w.collider == null)
                continue;
            w.collider.enabled = enable;

            // Skill is written only on enable, so a disabled weapon keeps its last skill until the
            // next enable.
            if (enable)
                w.Skill = skill;
        }
        ChangeWeaponTrail(enable);
    }


    #region 伤血、死亡

    public virtual void OnDamage(float damage)
    {

    }

    /// <summary>
    /// Reacts only to colliders tagged Weapon, which must carry a Weapon component; dead characters
    /// ignore hits, and a weapon with no Skill deals nothing.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Weapon" && !IsDead())
        {
            Weapon weapon = (other.gameObject).GetComponent<Weapon>();
            if (weapon.Skill != null)
                OnSkillEnter(weapon.Skill, weapon.Owner);
        }
    }

    /// <summary>
    /// Each channel is skill value plus attacker attack, minus own defence, floored at 0; the sum
    /// is then raised to at least 1. Player buffs raise the player's defences when the player is
    /// hit, or the attacks when the player hits. Example: physics 20+30=50 against defence 40 with
    /// buff 0.25 (40+10=50) gives 0; magic 10 against 5 gives 5; total 5.
    /// </summary>
    public virtual float CalcDamage(DBC_SKILL_CFG skillCfg, Character attacker)
    {
        //物理伤害
        float physicsDamage = skillCfg.dmgPhysics + (attacker != null ? attacker.GetPhysicsAttack() : 0);
        float defence = GetPhysicsDefence();

        //魔法伤害
        float magicDamage = skillCfg.dmgMagic + (attacker != null ? attacker.GetMagicAttack() : 0);
        float magicDefence = GetMagicDefence();

        //玩家加成buff计算
        if (this is Player)
        {
            //加减固定属性
            defence += defence * PlayerManager.Instance.GetBuffDef();
            magicDefence += magicDefence * PlayerManager.Instance.GetBuffRes();
        }
        else if (attacker is Player)
        {
            //加减固定属性
            physicsDamage += physicsDamage * PlayerManager.Instance.GetBuffAtn();
            magicDamage += magicDamage * PlayerManager.Instance.GetBuffInt();
        }

        physicsDamage -= defence;
        physicsDamage = physicsDamage >= 0 ? physicsDamage : 0;

        magicDamage -= magicDefence;
        magicDamage = magicDamage >= 0 ? magicDamage : 0;

        float damage = physicsDamage + magicDamage;

        // Every landed skill deals at least 1, even when defence exceeds both attacks.
        damage = damage <= 0 ? 1 : damage;

        return damage;
    }

    /// <summary>
    /// Without a source, the hit is treated as coming from the character's own position.
    /// </summary>
    public void OnSkillEnter(DBC_SKILL_CFG skillCfg, Character skillSource)
    {
        Vector3 enterPos = skillSource != null ? skillSource.transform.position : transform.position;

        OnSkillEnter(skillCfg, skillSource, enterPos);
    }

    public virtual void OnSkillEnter(DBC_SKILL_CFG skillCfg, Character skillSource, Vector3 enterPos)
    {
    }
    #endregion

    #region 播放客户端音效
    /// <summary>
    /// Adds an AudioSource on first use, looks the clip up by name and plays it; an unknown name
    /// logs a warning and returns without playing.
    /// </summary>
    public void PlayAudioByName(string name)
    {
        if (string.IsNullOrEmpty(name)) return;

        if (audio == null)
        {
            gameObject.AddComponent<AudioSource>();
        }
        AudioClip clip = GameGoManager.Instance.GetAudioByName(name);
        if (clip == null)
        {
            LogManager.LogWarning("Can't found audio , name <" + name + ">");
            return;
        }
        if (clip != null)
        {
            audio.clip = clip;
        }
        audio.Play();
    }
    #endregion

    public virtual void Destroy()
    {

    }

    public bool OutOfControl
    {
        get { return outOfControl; }
        set { outOfControl = value; }
    }

    public bool IsHitBack
    {
        get { return isHitBack; }
        set { isHitBack = value; }
    }

    /// <summary>
    /// Hands the body to physics: the animator and main collider go off, the ragdoll goes on and
    /// the shadow is hidden. The ragdoll root is then pushed horizontally away from pos, e.g. pos
    /// one unit behind with impulse 500 gives a force of 500 straight ahead. If pos matches the
    /// position only in x and z, the direction normalises to zero and no push results.
    /// </summary>
    public virtual void BeFly(Vector3 pos, float impulse)
    {
        Animator.enabled = false;
        enableRagdoll(true);
        collider.enabled = false;
        if (mShadowGameObject != null)
        {
            mShadowGameObject.SetActive(false);
        }
        if (ragdollRoot != null && ragdollRoot.rigidbody != null)
        {
            Vector3 dir = gameObject.transform.position - pos; dir.y = 0;
            dir.Normalize();
            Vector3 force = dir * impulse;
            ragdollRoot.rigidbody.AddForce(force, ForceMode.Impulse);
        }

        outOfControl = true;
    }

    /// <summary>
    /// Reverses BeFly and moves the root to where the ragdoll came to rest, so the animated body
    /// resumes there. If that point is off the floor, the scene's drop buff is applied and the
    /// character moves to the nearest spawn point. Needs ragdollRoot and the shadow to exist.
    /// </summary>
    public virtual void RestoreBeFly()
    {
        Vector3 pos = ragdollRoot.transform.position;
        collider.enabled = true;
        mShadowGameObject.SetActive(true);

        enableRagdoll(false);
        Animator.enabled = true;
        transform.position = pos;
        outOfControl = false;

        if (!Utility.isOnFloor(pos))
        {
            onDroping();
            resetPosition();
        }
    }

    /// <summary>
    /// Works like BeFly but pushes straight up with a fixed 800 and also sets isFloating;
    /// KeepFloating must be called again and again to hold the body aloft.
    /// </summary>
    public virtual void StartFloating()
    {
        Animator.enabled = false;
        enableRagdoll(true);
        collider.enabled = false;
        if (mShadowGameObject != null)
        {
            mShadowGameObject.SetActive(false);
        }
        floatingHeight = transform.position.y + floatingHeight;

        if (ragdollRoot != null)
        {
            ragdollRoot.rigidbody.AddForce(Vector3.up * 800, ForceMode.Impulse);
        }

        outOfControl = true;
        isFloating = true;
    }

    /// <summary>
    /// Re-applies the upward impulse whenever the ragdoll root's vertical speed drops to 5 or less,
    /// so the body bobs instead of landing.
    /// </summary>
    public virtual void KeepFloating()
    {
        if (ragdollRoot != null)
        {
            if (ragdollRoot.rigidbody.velocity.y <= 5)
            {
                ragdollRoot.rigidbody.AddForce(Vector3.up * 800, ForceMode.Impulse);
            }
        }
    }

    /// <summary>
    /// Restores the animated body and clears both the control and floating flags.
    /// </summary>
    public virtual void StopFloating()
    {
        RestoreBeFly();
        outOfControl = false;
        isFloating = false;
    }

    /// <summary>
    /// When off the floor, interrupts the current AI command with a two-second HitFly that has no
    /// push and plays no sound, and spawns an effect offset by -20 on y.
    /// </summary>
    protected void checkDropping()
    {
        if (!Utility.isOnFloor(transform.position))
        {
            HitFly state = new HitFly(this, 2, Vector3.one, 0, false);
            aiManager.BreakWithState(state);
            GameGoManager.Instance.GenerateEffect("Others/dizuo", transform, new Vector3(0, -20, 0), 3);
        }
    }

    /// <summary>
    /// A negative dropBufIndex means the scene has no drop buff.
    /// </summary>
    protected void onDroping()
    {
        if (LoadScene.Instance.currentSceneCfg.dropBufIndex >= 0)
        {
            buffManager.AddBuff(LoadScene.Instance.currentSceneCfg.dropBufIndex);
        }
    }

    /// <summary>
    /// Candidates are the scene position at index -1 plus every born position. The nearest one is
    /// chosen and its height is taken from the scene height at its x and z.
    /// </summary>
    public virtual void resetPosition()
    {
        List<Vector3> allBornPos = new List<Vector3>();
        DBC_SCENE_CONFIG cfg = LoadScene.Instance.currentSceneCfg;
        allBornPos.Add(cfg.GetPosByIndex(-1));
        allBornPos.AddRange(cfg.getAllBornPos());
        Vector3 nextBornPos = Utility.getNearstPosition(transform.position, allBornPos);
        nextBornPos.y = Utility.getSceneHeight(nextBornPos.x, nextBornPos.z);
        transform.position = nextBornPos;
    }

    internal void StartDefence()
    {
        Animator.SetBool("Defence", true);
    }

    internal void StopDefence()
    {
        Animator.SetBool("Defence", false);
    }

    /// <summary>
    /// Dead once HP is at or below 0; with the base CurrentHP getter this is always true.
    /// </summary>
    public bool IsDead()
    {
        return CurrentHP <= 0;
    }

    /// <summary>
    /// Moves the root directly by the offset, with no collision check; the hit states pass a small
    /// per-frame step.
    /// </summary>
    public virtual void HitBack(Vector3 hitLength)
    {
        gameObject.transform.position += hitLength;
    }

    /// <summary>
    /// The direction is flattened so the character turns only around the vertical axis.
    /// </summary>
    public void FaceTo(Vector3 srcPos)
    {
        Vector3 dir = srcPos - transform.position;
        dir.y = 0;
        dir.Normalize();
        gameObject.transform.rotation = Quaternion.LookRotation(dir);
    }

    public void FaceDir(Vector3 dir)
    {
        gameObject.transform.rotation = Quaternion.LookRotation(dir);
    }

    /// <summary>
    /// Turning is allowed when the AI is idle; otherwise the running command decides.
    /// </summary>
    protected bool CanChangeDirection()
    {
        if (aiManager.IsFree())
            return true;
        return aiManager.GetCurrentCmd().CanChangeDirection();
    }

    public virtual Character GetTarget()
    {
        return null;
    }

    public virtual void RePath(Vector3 vector3)
    {
        throw new System.NotImplementedException();
    }

    public virtual void MoveByDir(Vector3 vector3)
    {
        throw new System.NotImplementedException();
    }

    public virtual void MoveForward(float distance)
    {
        transform.position += transform.forward * distance;
    }

    public virtual void StopMove()
    {
        throw new System.NotImplementedException();
    }

    public virtual void Attack(Character target, DBC_SKILL_CFG skillInfo)
    {
        throw new System.NotImplementedException();
    }

    public virtual void StopAttack(DBC_SKILL_CFG skillInfo)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Requires GetTarget to return a character.
    /// </summary>
    internal float CalcTargetDistance()
    {
        return (GetTarget().transform.position - transform.position).magnitude;
    }

    public virtual void RePath(Vector3 target, float maxAttackDistance)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// When a buff manager is present, its speed replaces GetSpeed; GetSpeed is used only if
    /// buffManager has been set to null.
    /// </summary>
    public float GetCalcSpeed()
    {
        if (buffManager == null)
            return GetSpeed();
        return buffManager.GetMoveSpeed();
    }

    /// <summary>
    /// OnDamage must lower CurrentHP for death to follow; death from here uses no body cut and no
    /// push.
    /// </summary>
    internal void ReduceHp(float damage)
    {
        OnDamage(damage);
        if (IsDead())
        {
            OnDeath(false, Vector3.one, 0);
        }
    }

    /// <summary>
    /// Raises HP and spawns a three-second effect at the visible body position, parented to the
    /// ragdoll root so it follows the body; ragdollRoot must be set.
    /// </summary>
    public virtual void AddHp(float hp)
    {
        CurrentHP += hp;

        GameObject effect = Utility.createGameObject("Particles/jiaxue");
        Utility.addComponent<LifeTime>(effect).MaxLifeTime = 3;

        effect.transform.position = getRealPosition();

        effect.transform.parent = ragdollRoot.transform;
    }

    /// <summary>
    /// Same as AddHp, but for MP and with its own effect.
    /// </summary>
    public virtual void AddMp(float mp)
    {
        CurrentMP += mp;
        GameObject effect = Utility.createGameObject("Particles/jialan");
        Utility.addComponent<LifeTime>(effect).MaxLifeTime = 3;

        effect.transform.position = getRealPosition();
        effect.transform.parent = ragdollRoot.transform;
    }

    protected virtual void OnDeath(bool cutBody, Vector3 forcePos, float hitStrength)
    {
    }

    /// <summary>
    /// Monsters share one sound; any other character plays the sound for the current player type
    /// from PlayerManager, not for this character's own type.
    /// </summary>
    public void PlayAudioBeHit()
    {
        if (this is Monster)
        {
            PlayAudioByName("Common/Behit");
        }
        else
        {
            switch (PlayerManager.Instance.CurrentPlayerType)
            {
                case PlayerType.WARRIOR: PlayAudioByName("Warrior/zs_behit1"); break;
                case PlayerType.WIZARD: PlayAudioByName("Wizard/fs_gethit1"); break;
                case PlayerType.SUMMONER: PlayAudioByName("Summoner/zh_gethit1"); break;
                default: break;
            }
        }
    }

    public void PlayAudioDead()
    {
        PlayAudioByName("Common/Dead");
        // Widens the audible range; PlayAudioByName has already added an AudioSource if there was
        // none.
        audio.maxDistance = 1000;
    }

    public void PlayAudioHitFly()
    {
        PlayAudioByName("Common/HitFly");
    }

    public void PlayAudioDefence()
    {
        PlayAudioByName("Common/Defence");
    }

    #region get   属性get
    public virtual float GetSpeed()
    {
        throw new System.NotImplementedException();
    }

    public virtual float GetPhysicsAttack()
    {
        throw new System.NotImplementedException();
    }

    public virtual float GetMagicAttack()
    {
        throw new System.NotImplementedException();
    }

    public virtual float GetPhysicsDefence()
    {
        throw new System.NotImplementedException();
    }

    public virtual float GetMagicDefence()
    {
        throw new System.NotImplementedException();
    }
    #endregion

    public void StartWeaponTrail()
    {
        foreach (var trail in AllTrails)
        {
            trail.Emit = true;
        }
    }

    public void StopWeaponTrail()
    {
        foreach (var trail in AllTrails)
        {
            trail.Emit = false;
        }
    }

    /// <summary>
    /// Same loop as Start/StopWeaponTrail with the state passed in; enableWeapon uses it.
    /// </summary>
    public void ChangeWeaponTrail(bool state)
    {
        foreach (var trail in AllTrails)
        {
            trail.Emit = state;
        }
    }

    /// <summary>
    /// Snaps to the scene height at the current x and z, except while physics or a freeze controls
    /// the body.
    /// </summary>
    public void ForceOnFloor()
    {
        if (!outOfControl)
        {
            Vector3 pos = transform.position;
            pos.y = Utility.getSceneHeight(pos.x, pos.z);
            transform.position = pos;
        }
    }

    /// <summary>
    /// Called from Init, and leaves the ragdoll off even when no ragdollRoot is set.
    /// </summary>
    public void initRagdoll()
    {
        if (ragdollRoot != null)
        {
            ragdollRigidbodys = ragdollRoot.GetComponentsInChildren<Rigidbody>();
        }

        enableRagdoll(false);
    }

    public bool EnableRagdoll { get; set; }

    /// <summary>
    /// Weapon-tagged bodies are skipped. Every other body gets a HitRagdoll that points back here
    /// and is reset on each switch. Enabling makes the bodies dynamic with colliders on, and
    /// disabling makes them kinematic with colliders off. EnableRagdoll changes only when ragdoll
    /// bodies exist.
    /// </summary>
    protected void enableRagdoll(bool enable)
    {
        if (ragdollRigidbodys != null)
        {
            EnableRagdoll = enable;

            foreach (Rigidbody joint in ragdollRigidbodys)
            {
                if (joint.gameObject.tag == "Weapon")
                    continue;
                HitRagdoll script = joint.gameObject.GetComponent<HitRagdoll>();
                if (script == null)
                {
                    script = joint.gameObject.AddComponent<HitRagdoll>();
                    script.Parent = this;
                }
                script.reset();

                joint.isKinematic = !enable;
                joint.gameObject.collider.enabled = enable;
                //设置为角色层
                joint.gameObject.layer = LayerManager.RagDoll;
            }
        }

    }

    /// <summary>
    /// While out of control the root transform stays where BeFly left it and physics moves the
    /// bones, so the ragdoll root marks where the body really is.
    /// </summary>
    public Vector3 getRealPosition()
    {
        Vector3 pos;

        if (outOfControl && ragdollRoot != null)
        {
            pos = ragdollRoot.transform.position;
        }
        else
        {
            pos = gameObject.transform.position;
        }

        return pos;
    }

    /// <summary>
    /// Effects attach to the ragdoll root when there is one, so they follow a thrown body.
    /// </summary>
    public Transform getEffectParentTransform()
    {
        if (ragdollRoot != null)
        {
            return ragdollRoot.transform;
        }
        else
        {
            return gameObject.transform;
        }
    }

    /// <summary>
    /// Places the shadow plane slightly above the feet and scales it evenly to the mean of the main
    /// collider's x and z bounds, e.g. bounds 1 by 3 give scale 2.
    /// </summary>
    private void initShadow()
    {
        GameObject shadow = Utility.createGameObject("Model/shadowPlane");
        shadow.transform.parent = gameObject.transform;
        shadow.transform.localPosition = new Vector3(0, 0.1f, 0);
        mShadowGameObject = shadow;
        float scaleMax = (collider.bounds.size.x + collider.bounds.size.z) * 0.5f;
        mShadowGameObject.transform.localScale = new Vector3(scaleMax, scaleMax, scaleMax);
    }

    public bool Invincible
    {
        get { return invincible; }
        set { invincible = value; }
    }

    /// <summary>
    /// Passes when there is no target. Otherwise the gap is the distance between the two real
    /// positions minus the capsule radius of each side that has one; e.g. 5 apart with radii 0.5
    /// and 1 leaves 3.5, which is in range for 4.
    /// </summary>
    internal bool CheckAttackAble(float maxAttackDistance)
    {
        if (GetTarget() == null)
            return true;

        var distance = (getRealPosition() - GetTarget().getRealPosition()).magnitude;

        CapsuleCollider selfCollider = gameObject.collider as CapsuleCollider;
        if (selfCollider != null)
        {
            distance -= selfCollider.radius;
        }

        selfCollider = GetTarget().collider as CapsuleCollider;
        if (selfCollider != null)
        {
            distance -= selfCollider.radius;
        }

        return distance < maxAttackDistance;
    }

    /// <summary>
    /// The base always returns true, so hit states spawn blood unless a subclass returns false.
    /// </summary>
    public virtual bool Blood()
    {
        return true;
    }

    #region 定位器
    /// <summary>
    /// Returns the first locator whose name matches exactly, or null if none does.
    /// </summary>
    public GameObject getLoactor(string locatorName)
    {
        GameObject locator = null;
        foreach (GameObject obj in LocatorList)
        {
            if (obj.name == locatorName)
            {
                locator = obj;
                break;
            }
        }

        return locator;
    }
    #endregion
    #region behit

    internal void PlayAnimBehit()
    {
        Animator.SetBool("BeHit", true);
    }

    /// <summary>
    /// Rewinds the current animator state to its start unless bullet time is playing.
    /// </summary>
    internal void StopAnimBehit()
    {
        Animator.SetBool("BeHit", false);
        if (!BulletTimeSystem.Instance.IsPlaying)
            Animator.ForceStateNormalizedTime(0f);
    }

    #endregion
}
