/*
 * Implements a monster character driven by its AI manager. Init wires components, reads the
 * monster row and its skill rows from the database by MonsterId, and then sets up the AI and buff
 * managers. OnSkillEnter handles each incoming skill hit: it applies damage, life and mana steal,
 * buffs and hate, then either starts death or breaks the current AI command with a reaction state.
 * A hate dictionary is fed by hits and help events and decays every frame. GetTarget prefers the
 * nearest strongly hated character over the default target chosen by AttackTarget.
 */
using System;
using System.Collections.Generic;
using DBSystem;
using UnityEngine;

public class Monster : Character {
    private NavMeshAgent mAgent;
    /// <summary>
    /// Picks the default target in GetTarget and decides IsEnemy; MONSTER means the monster is
    /// fighting on the player's side.
    /// </summary>
    private AttackTargetType attackTarget;

    private float mCurrentHP;
    private float mCurrentMP;
    private Character mPuppetOwner;
    private bool betrayed;
    private bool showUI;
    /// <summary>
    /// Time the HP bar stays visible after the latest damage; OnDamage resets showStartTime and
    /// UpdateUi compares against it.
    /// </summary>
    private const float MaxShowTime = 1f;
    private float showStartTime;
    /// <summary>
    /// Set by the first OnDeath, so later lethal hits neither start a second death state nor give a
    /// second reward.
    /// </summary>
    private bool hasDeath;

    public NavMeshAgent Agent
    {
        get { return mAgent; }
        set { mAgent = value; }
    }

    private float hateValue;

    public AttackTargetType AttackTarget
    {
        get { return attackTarget; }
        set
        {
            // Side effects only occur when a target is already set. Moving to MONSTER from any
            // other target calls Betray. Any such assignment clears all hate, so old grudges
            // cannot override the new side. The first assignment from NULL only stores the value.
            if (attackTarget != AttackTargetType.NULL) {
                if (value == AttackTargetType.MONSTER
                    && attackTarget != AttackTargetType.MONSTER) {
                    Betray();
                }

                mHateValueList.Clear();
            }
            attackTarget = value;
        }
    }

    public int
        MonsterId { get; set; }

    public DBC_MONSTER_CFG
        MonsterConfig { get; set; }

    public DBC_AI_CFG
        AiConfig { get; set; }

    public DBC_SKILL_CFG
        Skill1 { get; set; }

    public DBC_SKILL_CFG
        Skill2 { get; set; }

    public DBC_SKILL_CFG
        SkillSpecial { get; set; }

    public float LastBeHitTime { get; set; }

    /// <summary>
    /// Hate per character: each hit adds 1 and a help event adds 10. Entries above
    /// HATE_VALUE_FOR_CHANGE are candidates in getHateAttackTarget; a single hit of 1 falls below
    /// 0.5 after about 17 units of decay time.
    /// </summary>
    private Dictionary<Character, float> mHateValueList = new Dictionary<Character, float>();
    //仇恨列表

    private static float HATE_VALUE_FOR_CHANGE = 0.5f; //变换目标的临界值
    /// <summary>
    /// Counts damaging hits for CheckPlayerTips, which may increment it twice in one call.
    /// </summary>
    private int beHitTimes;

    public override float CurrentHP
    {
        get { return mCurrentHP; }
        set { mCurrentHP = value; }
    }

    public override float CurrentMP
    {
        get { return mCurrentMP; }
        set { mCurrentMP = value; }
    }

    public Character PuppetOwner
    {
        get { return mPuppetOwner; }
        set { mPuppetOwner = value; }
    }

    public bool Betrayed
    {
        get { return betrayed; }
        set { betrayed = value; }
    }

    public UISlider UI_Hp { get; set; }

    /// <summary>
    /// MonsterId must be set before this call because readMonsterData looks it up. newNPC in
    /// MonsterGenerator sets it, together with AttackTarget, just before calling Init.
    /// </summary>
    public override void Init() {
        initComponent();
        base.Init();
        InitMonsterInfos();
        InitManager();
        RegisterEvents();
    }

    private void initComponent() {
        mAgent = GetComponent<NavMeshAgent>();
        if (mAgent == null) {
            LogManager.LogWarning("Can not get NavMeshAgent");
        }

        mAnimator = gameObject.GetComponent<Animator>();
        if (mAnimator != null) {
            // The NavMeshAgent moves the monster, so the animator's root motion is switched off.
            mAnimator.applyRootMotion = false;
        }

        // The body and every weapon are made kinematic; weapons also become triggers tagged
        // "Weapon" with this monster as Owner.
        rigidbody.isKinematic = true;
        foreach (Weapon weapon in mWeaponList) {
            weapon.tag = "Weapon";
            weapon.collider.isTrigger = true;
            weapon.rigidbody.isKinematic = true;
            weapon.Owner = this;
        }
    }

    private void Update() {
        // When BaseUpdate returns false, all of this frame's work is skipped, including the HP bar
        // and hate decay.
        if (!BaseUpdate()) {
            return;
        }
        if (!OutOfControl && IsHitBack) {
            checkDropping();
        }
        UpdateUi();
        UpdateHateValue(TimeSystem.Instance.GetDeltaTime());
    }

    public void RegisterEvents() {
    }

    public void UnRegisterEvents() {
    }

    /// <summary>
    /// Handles a help request whose string parameters are x, z and range. An enemy monster inside
    /// the square of half-width range around (x, z) adds 10 hate toward the current player. For
    /// example, x=5, z=0, range=3 reaches a monster at (7, 2) but not one at (9, 0).
    /// </summary>
    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam) {
        Debug.Log("event:" + gameEventId.ToString());
        if (gameObject == null || transform == null) {
            UnRegisterEvents();
            return;
        }
        if (gameEventId == GAME_EVENT_ID.GE_M_ASK4HELP) {
            if (!IsEnemy()) {
                return;
            }
            float x = Convert.ToSingle(vParam[0]);
            float z = Convert.ToSingle(vParam[1]);
            float range = Convert.ToSingle(vParam[2]);
            if (Math.Abs(x - transform.position.x) <= range &&
                Math.Abs(z - transform.position.z) <= range) {
                addHateValue(PlayerManager.Instance.CurrentPlayer, 10f);
            }
        }
    }

    private void InitManager() {
        aiManager.Me = this;
        aiManager.AutoCommand = true;
        aiManager.Init();

        buffManager.Me = this;
    }

    private void InitMonsterInfos() {
        readMonsterData();
        readMonsterSkillData();
    }

    private void readMonsterData() {
        // Finds the row by MonsterId; HP starts at the row's hp, which GetCurrHpPer and the HP bar
        // treat as the maximum.
        DBC.COMMON_DBC monsterTable = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_MONSTER_CFG);
        MonsterConfig = monsterTable.Search_Index_EQU<DBC_MONSTER_CFG>(MonsterId);

        CurrentHP = MonsterConfig.hp;
    }

    private void readMonsterSkillData() {
        // Builds allSkills from the three skill columns. -1 means no skill, and an id without a
        // row is skipped. Skill1 and Skill2 feed getRandomSkill, while SkillSpecial only goes into
        // allSkills.
        allSkills = new List<DBC_SKILL_CFG>();
        DBC.COMMON_DBC skillTable = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);
        if (MonsterConfig.skill1 != -1) {
            DBC_SKILL_CFG skillConfig = skillTable.Search_Index_EQU<DBC_SKILL_CFG>(MonsterConfig.skill1);
            if (skillConfig != null) {
                allSkills.Add(skillConfig);
                Skill1 = skillConfig;
            }
        }
        if (MonsterConfig.skill2 != -1) {
            DBC_SKILL_CFG skillConfig = skillTable.Search_Index_EQU<DBC_SKILL_CFG>(MonsterConfig.skill2);
            if (skillConfig != null) {
                allSkills.Add(skillConfig);
                Skill2 = skillConfig;
            }
        }
        if (MonsterConfig.skillSpecial != -1) {
            DBC_SKILL_CFG skillConfig = skillTable.Search_Index_EQU<DBC_SKILL_CFG>(MonsterConfig.skillSpecial);
            if (skillConfig != null) {
                SkillSpecial = skillConfig;
                allSkills.Add(skillConfig);
            }
        }
    }

    //AI技能
    public DBC_SKILL_CFG getRandomSkill() {
        // Returns whichever of Skill1 and Skill2 exists, a 50/50 pick when both exist, and null
        // when neither does; SkillSpecial is never picked here.
        if (Skill1 != null && Skill2 == null) {
            return Skill1;
        }
        if (Skill1 == null && Skill2 != null) {
            return Skill2;
        }

        if (Skill1 != null && Skill2 != null) {
            return Utility.Probability(0.5f) ? Skill1 : Skill2;
        }

        return null;
    }

    private void UpdateUi() {
        if (showUI) {
            // Places the HP bar above the collider's height. The point is projected to the screen
            // by the main camera and back into the UI camera's world, with z fixed at 10.
            Vector3 realPos = getRealPosition();
            Vector3 standardPos = realPos + new Vector3(0, gameObject.collider.bounds.size.y, 0);

            Vector3 pos = UIGoManager.Instance.UI2DCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(standardPos));
            UI_Hp.gameObject.transform.position = new Vector3(pos.x, pos.y, 10);
            // The fill is current over configured HP; for example, 30 of 120 shows 0.25.
            UI_Hp.sliderValue = CurrentHP / MonsterConfig.hp;

            // Hides the bar once MaxShowTime has passed since the last damage.
            if (TimeSystem.Instance.GetTimeNow() - showStartTime >= MaxShowTime) {
                showUI = false;
                UI_Hp.gameObject.SetActive(false);
            }
        }
    }

    // 重新定位目标
    public override void RePath(Vector3 target) {
        RePath(target, 1.0f);
    }

    public override void RePath(Vector3 target, float maxAttackDistance) {
        mAgent.destination = target;
        // The agent stops 0.1 short of the given distance, so 1.0 becomes 0.9 and it halts within
        // that distance of the target.
        mAgent.stoppingDistance = maxAttackDistance - 0.1f;
        mAgent.speed = GetCalcSpeed();
        if (mAnimator != null) {
            mAnimator.SetBool("Run", true);
        }
    }

    public override void StopMove() {
        mAgent.Stop();
        if (mAnimator != null) {
            mAnimator.SetBool("Run", false);
        }
    }

    public override void Attack(Character target, DBC_SKILL_CFG skillInfo) {
        if (mAnimator != null) {
            // Resets the animator's current state to normalized time 0 before raising the skill's
            // bool, then enables the weapons with this skill's info.
            mAnimator.ForceStateNormalizedTime(0);
            mAnimator.SetBool(skillInfo.aniName, true);
        }
        enableWeapon(true, skillInfo);
        if (target != null) {
            FaceTo(target.getRealPosition());
        }
    }

    public override void StopAttack(DBC_SKILL_CFG skillInfo) {
        if (mAnimator != null) {
            mAnimator.SetBool(skillInfo.aniName, false);
        }
        enableWeapon(false, null);
    }

    public override void MoveForward(float distance) {
        mAgent.Move(transform.forward * distance);
    }

    public override void OnSkillEnter(DBC_SKILL_CFG skillCfg, Character skillSource, Vector3 enterPos) {
        // Dead monsters ignore hits. Player hits shake the camera even against an invincible
        // monster, but invincibility stops everything after that.
        if (IsDead()) {
            return;
        }
        if (skillSource is Player) {
            SceneCamera.Instance.shake();
        }
        if (Invincible) {
            return;
        }
        float damage = CalcDamage(skillCfg, skillSource);
        // A floating monster is kept in the air and takes double damage, so 40 becomes 80.
        if (isFloating) {
            KeepFloating();
            damage *= 2f;
        }
        // While the AI runs CommandDefence, the hit deals no HP damage and gives no sound, life or
        // mana steal, or combo count. The damage is instead handed to the defence command at the
        // end.
        if (!(aiManager.GetCurrentCmd() is CommandDefence)) {
            PlayAudioBeHit();
            OnDamage(damage);
            if (skillSource is Player) {
                // Steal scales the dealt damage: 80 damage with a GetBuffSuckBlood ratio of 0.1
                // heals the current player by 8.
                float suckBlood = PlayerManager.Instance.GetBuffSuckBlood();
                if (suckBlood > 0f) {
                    PlayerManager.Instance.CurrentPlayer.AddHp(damage * suckBlood);
                }

                float suckMana = PlayerManager.Instance.GetBuffSuckMana();
                if (suckMana > 0f) {
                    PlayerManager.Instance.CurrentPlayer.AddMp(damage * suckMana);
                }
            }
            if (skillSource is Player) {
                DoubleHitSystem.Instance.NewHit();
            }
        }

        // A negative buffIndex means no buff. The buff and the hate below apply even when a
        // defence took the hit.
        if (skillCfg.buffIndex >= 0) {
            buffManager.AddBuff(skillCfg.buffIndex);
        }

        addHateValue(skillSource);

        // Death uses hitBehaviorParam as the strength, or 700 when the monster was floating;
        // cutBody above 0 asks for the cut-body death.
        if (CurrentHP <= 0) {
            float actionTime = skillCfg.hitBehaviorParam;
            if (isFloating) {
                actionTime = 700f;
            }
            OnDeath(skillCfg.cutBody > 0, enterPos, actionTime);
        }
        else {
            // A surviving monster reacts only if the current command allows a break. The first
            // matching kind wins, in this order: hit-fly (only for a mass up to 100), hit-back,
            // stop, floating, then a plain hit.
            if (aiManager.CMDEnableBreak()) {
                if (skillCfg.IsHitFly() && rigidbody.mass <= 100f) {  //击飞
                    // The second argument is 2 shifted by up to 0.6 either way, giving a value
                    // between 1.4 and 2.6.
                    HitFly hitFly = new HitFly(this,
                        2f + UnityEngine.Random.Range(-0.6f, 0.6f),
                        enterPos, skillCfg.hitBehaviorParam, true);
                    aiManager.BreakWithState(hitFly);
                }
                else if (skillCfg.IsHitBack()) {  //击退
                    // Hit-back scales hitBehaviorParam by 0.01, so 150 becomes 1.5.
                    HitBackState hitBackState = new HitBackState(this, MonsterConfig.beHitTime, enterPos, skillCfg.hitBehaviorParam * 0.01f);
                    aiManager.BreakWithState(hitBackState);
                }
                else if (skillCfg.isStop()) { //暂停
                    StopState stopState = new StopState(this, 2f, "Particles/xuanyun", collider.bounds.size.y);
                    aiManager.BreakWithState(stopState);
                }
                else if (skillCfg.IsFloating()) { //悬浮
                    Floating floatingState = new Floating(this);
                    aiManager.BreakWithState(floatingState);
                }
                else { //normal
                    BeHitState hitState = new BeHitState(this, MonsterConfig.beHitTime);
                    aiManager.BreakWithState(hitState);
                }
            }
        }

        if (aiManager.GetCurrentCmd() is CommandDefence) {
            CommandDefence cmdDefence = aiManager.GetCurrentCmd() as CommandDefence;
            cmdDefence.AddBeHit(skillSource, damage);
        }
    }

    protected override void OnDeath(bool cutBody, Vector3 forcePos, float hitStrength) {
        if (hasDeath) {
            return;
        }
        hasDeath = true;
        DeathState deathState = new DeathState(this, 5f, cutBody, forcePos, hitStrength);
        aiManager.BreakWithState(deathState);
        // Only enemies give experience, loot and bullet-time energy when they die.
        if (IsEnemy()) {
            rewardPlayer();
            BulletTimeSystem.Instance.AddDefaultEnergy();
        }
    }

    private void rewardPlayer() {
        PlayerManager.Instance.AddExp(MonsterConfig.exp);

        // Gold is dropped at ground height under the monster. Its amount runs from goldNumMin to
        // goldNumMax inclusive, since the int Random.Range excludes its upper bound; 3 and 5 give
        // 3, 4 or 5. The coin object gets a MaxLifeTime of 30.
        if (Utility.Probability(MonsterConfig.goldProbability)) {
            GameObject goldObj = Utility.createGameObject("Model/Jinbi001");
            float height = Utility.getSceneHeight(transform.position.x, transform.position.z);
            goldObj.transform.position = new Vector3(transform.position.x, height, transform.position.z);
            int goldNum = UnityEngine.Random.Range(MonsterConfig.goldNumMin, MonsterConfig.goldNumMax + 1);
            Utility.addComponent<Gold>(goldObj).goldNum = goldNum;
            Utility.addComponent<LifeTime>(goldObj).MaxLifeTime = 30;
        }
        if (Utility.Probability(MonsterConfig.weaponProbability)) {
            BonusSystem.Instance.GenerateBonusBox(getRealPosition(), Quaternion.identity);
        }
    }

    public override void OnDamage(float damage) {
        LastBeHitTime = TimeSystem.Instance.GetTimeNow();
        UIDamageManager.Instance.NewDamage(gameObject, (int) damage, Color.white);
        // HP is not clamped here and may go below zero; OnSkillEnter checks for death afterwards.
        CurrentHP -= damage;
        // Shows the HP bar and restarts its display timer.
        UI_Hp.gameObject.SetActive(true);
        showUI = true;
        showStartTime = TimeSystem.Instance.GetTimeNow();
        CheckPlayerTips();
    }

    /// <summary>
    /// The counter is post-incremented at each guard. Calls one and two return early, at counts 0
    /// and 1. From the third call on, both tip checks run and the counter rises by two each time.
    /// Each tip needs level 0, its wave (2 or 3) and not having been shown before; it pauses the
    /// game and sets its panel's z to -30.
    /// </summary>
    private void CheckPlayerTips() {
        if (beHitTimes++ < 2) {
            return;
        }
        if (!GameInfoManager.Instance.IsAlreadyShowTip(1u) &&
            LoadScene.Instance.levelId == 0 &&
            LevelManager.Instance.CurrentWaveIndex == 2) {
            GameInfoManager.Instance.PauseGame();
            UIGoManager.Instance.goHelpChangeHero.SetActive(true);
            Vector3 pos = UIGoManager.Instance.goHelpChangeHeroParent.transform.localPosition;
            pos.z = -30;
            UIGoManager.Instance.goHelpChangeHeroParent.transform.localPosition = pos;
        }
        if (beHitTimes++ < 2) {
            return;
        }
        if (!GameInfoManager.Instance.IsAlreadyShowTip(2u) &&
            LoadScene.Instance.levelId == 0 &&
            LevelManager.Instance.CurrentWaveIndex == 3) {
            GameInfoManager.Instance.PauseGame();
            UIGoManager.Instance.goHelpBulletTime.SetActive(true);
            Vector3 pos = UIGoManager.Instance.goHelpBulletTimeParent.transform.localPosition;
            pos.z = -30;
            UIGoManager.Instance.goHelpBulletTimeParent.transform.localPosition = pos;
        }
    }

    public void AskForHelp() {
        UnRegisterEvents();
    }

    private void addHateValue(Character character) {
        addHateValue(character, 1);
    }

    /// <summary>
    /// Adds to an existing entry or creates a new one; null characters are ignored.
    /// </summary>
    private void addHateValue(Character character, float value) {
        if (character == null) {
            return;
        }
        if (mHateValueList.ContainsKey(character)) {
            mHateValueList[character] += value;
        }
        else {
            mHateValueList[character] = value;
        }
    }

    private void UpdateHateValue(float deltaTime) {
        // Loops over a copy of the keys because writing through the indexer while enumerating the
        // dictionary itself would invalidate its enumerator.
        List<Character> keyList = new List<Character>(mHateValueList.Keys);
        foreach (Character key in keyList) {
            // Only positive hate decays, by 0.03 per unit of delta time; with a delta of 0.5, a
            // value of 1 becomes 0.985.
            if (key != null && mHateValueList[key] > 0) {
                mHateValueList[key] -= deltaTime * 0.03f;
            }
        }
    }

    /// <summary>
    /// Picks the nearest character by squared distance, starting from a cap of 100000, whose hate
    /// exceeds 0.5. A monster whose target is MONSTER gets null instead of the current player.
    /// </summary>
    private Character getHateAttackTarget() {
        Character target = null;
        float minDis = 100000;
        foreach (KeyValuePair<Character, float> valuePair in mHateValueList) {
            if (valuePair.Key != null && valuePair.Value > HATE_VALUE_FOR_CHANGE) {
                float dis = (valuePair.Key.transform.position - transform.position).sqrMagnitude;
                if (dis < minDis) {
                    target = valuePair.Key;
                    minDis = dis;
                }
            }
        }

        if (attackTarget == AttackTargetType.MONSTER)
            if (target == PlayerManager.Instance.CurrentPlayer)
                return null;
        return target;
    }


    /// <summary>
    /// A living hate target wins. Otherwise AttackTarget picks the tower, the current player, or a
    /// random enemy monster within 10.
    /// </summary>
    public override Character GetTarget() {
        Character hateTarget = getHateAttackTarget();
        if (hateTarget != null && !hateTarget.IsDead()) {
            return hateTarget;
        }

        switch (AttackTarget) {
            case AttackTargetType.TOWER:
                return Tower.Instance;
            case AttackTargetType.PLAYER:
                return PlayerManager.Instance.CurrentPlayer;
            case AttackTargetType.MONSTER:
                return MonsterGenerator.Instance.getRandomMonster(transform.position, 10);
            default:
                return null;
        }
    }

    private void DelMonster() {
        if (gameObject == null) {
            return;
        }
        UIGoManager.Instance.DestroyUI(gameObject.GetInstanceID());
        MonsterGenerator.Instance.DestroyNPC(this);
    }

    public override void Destroy() {
        UnRegisterEvents();
        // Monsters targeting MONSTER skip this event; Betray pushes the same event when a monster
        // switches to that target.
        if (attackTarget != AttackTargetType.MONSTER) {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_MONSTER_DEAD);
        }
        // Release runs first. DelMonster then removes the HP bar UI, drops the monster from
        // MonsterGenerator's list and destroys its GameObject.
        Release();
        DelMonster();
    }

    public override void BeFly(Vector3 pos, float impulse) {
        base.BeFly(pos, impulse);
        // The NavMeshAgent is off during flight and back on in RestoreBeFly; StartFloating and
        // StopFloating do the same.
        mAgent.enabled = false;
    }

    public override void RestoreBeFly() {
        base.RestoreBeFly();
        mAgent.enabled = true;
    }

    public override void resetPosition() {
        // Monsters targeting MONSTER use the base reset; all others snap to the nearest born
        // position in the current scene config.
        if (attackTarget == AttackTargetType.MONSTER) {
            base.resetPosition();
        }
        else {
            List<Vector3> bornPosList = LoadScene.Instance.currentSceneCfg.getAllBornPos();
            transform.position = Utility.getNearstPosition(transform.position, bornPosList);
        }
    }

    //悬浮
    public override void StartFloating() {
        base.StartFloating();
        mAgent.enabled = false;
    }

    public override void StopFloating() {
        base.StopFloating();
        mAgent.enabled = true;
    }

    /// <summary>
    /// Moves the monster onto the player layer and its weapons onto the AttackMonster layer. It
    /// then adds a marker effect, clears hate and pushes GE_MONSTER_DEAD.
    /// </summary>
    private void Betray() {
        gameObject.layer = LayerManager.PlayerLayer;
        foreach (Weapon weapon in mWeaponList) {
            weapon.gameObject.layer = LayerManager.AttackMonster;
        }
        addBetrayEffect();
        mHateValueList.Clear();
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_MONSTER_DEAD);
    }

    private void addBetrayEffect() {
        GameObject effectParent = gameObject;
        // The effect is parented to ragdollRoot when one exists, otherwise to the monster. It sits
        // above transform.position by the capsule height, or by the collider bounds height for
        // other colliders.
        if (ragdollRoot != null) {
            effectParent = ragdollRoot;
        }
        GameObject betrayEffect = Utility.createGameObject("Particles/BetrayEffect");
        Vector3 pos = transform.position;
        if (collider is CapsuleCollider) {
            pos.y += (collider as CapsuleCollider).height;
        }
        else {
            pos.y += collider.bounds.size.y;
        }
        betrayEffect.transform.position = pos;
        betrayEffect.transform.parent = effectParent.transform;
    }

    /// <summary>
    /// Every AttackTarget other than MONSTER counts as enemy, including NULL.
    /// </summary>
    public bool IsEnemy() {
        return AttackTarget != AttackTargetType.MONSTER;
    }

    public void OnPlayerChange(Character origPlayer, Character newPlayer) {
        // Moves accumulated hate and puppet ownership from the replaced player to the new one; the
        // key scan stops at the first match.
        bool bEmplace = false;
        float historyHate = 0;
        foreach (Character c in mHateValueList.Keys) {
            if (c == origPlayer) {
                bEmplace = true;
                historyHate = mHateValueList[c];
                break;
            }
        }
        if (bEmplace) {
            mHateValueList.Remove(origPlayer);
            mHateValueList.Add(newPlayer, historyHate);
        }
        if (PuppetOwner == origPlayer) {
            PuppetOwner = newPlayer;
        }
    }

    public override float GetSpeed() {
        return MonsterConfig.moveSpeed;
    }

    /// <summary>
    /// Monsters report no attack stats of their own; defence values come from the config row.
    /// </summary>
    public override float GetPhysicsAttack() {
        return 0;
    }

    public override float GetMagicAttack() {
        return 0;
    }

    public override float GetPhysicsDefence() {
        return MonsterConfig.physicsDefence;
    }

    public override float GetMagicDefence() {
        return MonsterConfig.magicDefence;
    }

    /// <summary>
    /// Fraction of full HP; for example, 45 of 60 gives 0.75.
    /// </summary>
    internal float GetCurrHpPer() {
        return CurrentHP/MonsterConfig.hp;
    }

    public override bool Blood() {
        return MonsterConfig.blood > 0;
    }
}
