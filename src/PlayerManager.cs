/*
 * Owns the three playable heroes, warrior, wizard and summoner, and swaps which one is in the
 * scene. LoadPlayerInfo must run before any level starts: it fills the per-hero attribute slots
 * from GameInfoManager, resolves every skill row, sets the prefab paths and registers for the
 * level start and exit events. On level start ChangePlayer spawns the warrior. Later swaps, death
 * handling and experience all work on allAttributes through the index of CurrentPlayerType. Global
 * buffs live in a list rebuilt on each swap, and the GetBuff methods add them to the current
 * player's own buffs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class PlayerManager
{
    #region Player Skills

    /// <summary>
    /// Skill rows cached by LoadPlayerInfo; most ids come from the saved game info, and the roll
    /// skills come from fixed ids 300 to 303.
    /// </summary>
    public DBC_SKILL_CFG wSkillAttack01;
    public DBC_SKILL_CFG wSkillAttack02;
    public DBC_SKILL_CFG wSkillAttack03;
    public DBC_SKILL_CFG wSkillAttack04;
    public DBC_SKILL_CFG wSkillChongZhuang;
    public DBC_SKILL_CFG wSkillParry;
    public DBC_SKILL_CFG wSkillRotationAttack;
    public DBC_SKILL_CFG wSkillRoll;

    public DBC_SKILL_CFG wizardSkillCommon;
    public DBC_SKILL_CFG wizardSkillIcicle;
    public DBC_SKILL_CFG wizardSkillLaser;
    public DBC_SKILL_CFG wizardSkillFireRain;
    public DBC_SKILL_CFG wiRoll1;
    public DBC_SKILL_CFG wiRoll2;

    public DBC_SKILL_CFG summonerSkillAttack01;
    public DBC_SKILL_CFG summonerSkillAttack02;
    public DBC_SKILL_CFG summonerSkillAttack03;
    public DBC_SKILL_CFG summonerSkillAttack04;
    public DBC_SKILL_CFG summonerCallPuppet;
    public DBC_SKILL_CFG summonerBetray;
    public DBC_SKILL_CFG summonerTrap;
    public DBC_SKILL_CFG summonerRoll;

    

    #endregion

    #region Private Variant

    private DBC.COMMON_DBC playerLevelConfigs = null;
    private DBC.COMMON_DBC playerAttrbuteConfigs = null;
    /// <summary>
    /// Prefab paths, filled in init and indexed by (int)PlayerType like allAttributes and
    /// inGameParticleNames, so all three must keep the same order as the enum's values.
    /// </summary>
    string[] PlayerPath = new string[3];
    /// <summary>
    /// Level-wide buffs, cleared on level exit and rebuilt by InitBuffInLevel on every hero change.
    /// </summary>
    List<Buff> globalBuffs = new List<Buff>();

    /// <summary>
    /// One attribute set per hero, kept while that hero is off the field, so a swapped-out hero's
    /// HP decides whether it can be picked again.
    /// </summary>
    PlayerAttribute[] allAttributes = new PlayerAttribute[3];

    string[] inGameParticleNames = new string[] { "chuchang_zhanshi", "chuchang_fashi", "chuchang_zhaohuanshi", };
    #endregion

    #region  构造和载入

    private PlayerManager()
    {

    }

    public void LoadPlayerInfo()
    {
        GameBaseInfo gameinfo = GameInfoManager.Instance.Infos;
        allAttributes[(int)PlayerType.WARRIOR] = gameinfo.W_Attribute;
        allAttributes[(int)PlayerType.WIZARD] = gameinfo.Wi_Attribute;
        allAttributes[(int)PlayerType.SUMMONER] = gameinfo.S_Attribute;


        DBC.COMMON_DBC dbSkill = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);
        wSkillAttack01 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.W_Skill_Common01);
        wSkillAttack02 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.W_Skill_Common02);
        wSkillAttack03 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.W_Skill_Common03);
        wSkillAttack04 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.W_Skill_Common04);
        wSkillChongZhuang = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.W_Skill_Crash);
        wSkillParry = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.W_Skill_Parry);
        wSkillRotationAttack = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.W_Skill_Rotation);
        wSkillRoll = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(300);
        
        wizardSkillCommon = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.Wi_Skill_Common);
        wizardSkillIcicle = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.Wi_Skill_Icicle);
        wizardSkillLaser = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.Wi_Skill_Laser);
        wizardSkillFireRain = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.Wi_Skill_FireRain);
        wiRoll1 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(302);
        wiRoll2 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(303);

        summonerSkillAttack01 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.S_Skill_Common01);
        summonerSkillAttack02 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.S_Skill_Common02);
        summonerSkillAttack03 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.S_Skill_Common03);
        summonerSkillAttack04 = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.S_Skill_Common04);
        summonerCallPuppet = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.S_Skill_CallPuppet);
        summonerBetray = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.S_Skill_Betray);
        summonerTrap = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(gameinfo.S_Skill_Trap);
        summonerRoll = dbSkill.Search_Index_EQU<DBC_SKILL_CFG>(301);

        init();
    }

    /// <summary>
    /// Runs from LoadPlayerInfo, so the paths and event handlers only exist once that has been
    /// called.
    /// </summary>
    void init()
    {
        PlayerPath[0] = "Character/Warrior";
        PlayerPath[1] = "Character/Wizard";
        PlayerPath[2] = "Character/Summoner";

        RegisterEvents();
        
    }


    /// <summary>
    /// Fetched from the database on first read and cached; a null result is not cached, so it is
    /// fetched again on the next read.
    /// </summary>
    public DBC.COMMON_DBC PlayerLevelConfigs
    {
        get
        {
            if(playerLevelConfigs == null)
            {
                playerLevelConfigs = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_PlayerLevelConfig);
            }
            return playerLevelConfigs;
        }
    }

    public DBC.COMMON_DBC PlayerAttrbuteConfigs
    {
        get
        {
            if (playerAttrbuteConfigs == null)
            {
                playerAttrbuteConfigs = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_PLAYER_ATTRIBUTE_CONFIG);
            }
            return playerAttrbuteConfigs;
        }
    }

    #endregion
    #region Current Player Info

    public static readonly PlayerManager Instance = new PlayerManager();
    public Player CurrentPlayer { get;  set; }
    public PlayerType CurrentPlayerType { get;  set; }
    #endregion

    #region Event Handle

    void RegisterEvents()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_LEVEL, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_EXIT_LEVEL, HandlerEvents);

    }

    /// <summary>
    /// Level start always spawns the warrior first and then checks the first-time tip; level exit
    /// drops the global buffs.
    /// </summary>
    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_START_LEVEL)
        {
            ChangePlayer(PlayerType.WARRIOR);
            CheckPlayerTips();
            
        }
        else if (gameEventId == GAME_EVENT_ID.GE_EXIT_LEVEL)
        {
            ClearAllBuff();
        }
    }

    void CheckPlayerTips()
    {
        // Runs only until SetAlreadyShowTip(0) records it: the hero is first put on the floor so
        // the camera can centre on its real position, then the help panel opens and the game
        // pauses.
        if(!GameInfoManager.Instance.IsAlreadyShowTip(0))
        {
            CurrentPlayer.ForceOnFloor();
            Vector3 pos = CurrentPlayer.getRealPosition();
            SceneCamera.Instance.lookAt(ref pos);
            UIGoManager.Instance.goHelp.SetActive(true);
            GameInfoManager.Instance.PauseGame();
            GameInfoManager.Instance.SetAlreadyShowTip(0);
        }
        
    }

    public void ChangePlayer(PlayerType playerType)
    {
        Vector3 oldPos = Vector3.zero;
        Quaternion oldRotation = Quaternion.identity;

        // The new hero spawns at y 10000, away from the play area, until its real position is set
        // below.
        GameObject go = GameObject.Instantiate(Resources.Load(PlayerPath[(int)playerType]), new Vector3(0, 10000, 0), Quaternion.identity) as GameObject;
        // The generator is told about the old hero (null on the first spawn) and the new one
        // before the old object is destroyed.
        MonsterGenerator.Instance.NotifyChangePlayer(CurrentPlayer, go.GetComponent<Player>());

        if (CurrentPlayer != null)
        {
            CurrentPlayer.Release();
            // Position and rotation are read after Release but before Destroy, so the new hero can
            // take the old one's place.
            oldPos = CurrentPlayer.getRealPosition();
            oldRotation = CurrentPlayer.transform.rotation;
            GameObject.Destroy(CurrentPlayer.gameObject);
        }         

        CurrentPlayer = go.GetComponent<Player>();
        CurrentPlayerType = playerType;
        // Weapon and attribute slot are set before Init, so Init runs with both in place.
        AutoEquipWeapon();
        CurrentPlayer.Attribute = allAttributes[(int)playerType];
     
        CurrentPlayer.Init();

        // A zero position stands for no previous hero, so the scene's born position is used, with
        // its height taken from the terrain; an old hero standing exactly at the origin also lands
        // at the born position.
        if (oldPos != Vector3.zero)
        {
            go.transform.position = oldPos;
        }
        else
        {
            Vector3 pos = LoadScene.Instance.currentSceneCfg.GetPlayerBornPos();
            pos.y = Utility.getSceneHeight(pos.x, pos.z);
            go.transform.position = pos;
        }
       
        if (oldRotation != Quaternion.identity) go.transform.rotation = oldRotation;

        go.AddComponent<PushByController>();
        
        ShowEffect(playerType, go.transform.position);
        // Called after CurrentPlayer is replaced, so each rebuilt global buff is bound to the new
        // hero.
        InitBuffInLevel();
      
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_CHANGE_PLAYER, (int)playerType);
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_BLOODWARNING,CurrentPlayer.Attribute.CurrentHP / CurrentPlayer.Attribute.HP);
        LogManager.Log("Change Hero, Type:" + playerType.ToString());
    }

    #endregion

    void AutoEquipWeapon()
    {
        switch (CurrentPlayerType)
        {
            case PlayerType.WARRIOR:
                CurrentPlayer.ChangeWeapon(GameInfoManager.Instance.Bags.warriorWeapon);
                break;
            case PlayerType.WIZARD:
                CurrentPlayer.ChangeWeapon(GameInfoManager.Instance.Bags.wizardWeapon);
                break;
            case PlayerType.SUMMONER:
                CurrentPlayer.ChangeWeapon(GameInfoManager.Instance.Bags.summonerWeapon);
                break;
            default:
                break;
        }
    }

    public void ClearCurrentPlayer()
    {
        if (CurrentPlayer != null)
        {
            CurrentPlayer.Release();
            GameObject.Destroy(CurrentPlayer.gameObject);
        }
    }

    void ShowEffect(PlayerType pType, Vector3 oldPos)
    {
        // The effect name is picked by hero index and spawned 0.1 above the given position.
        string particleName = inGameParticleNames[(int)pType];
        GameGoManager.Instance.GenerateEffect(particleName, null, oldPos + new Vector3(0, 0.1f, 0), 2f);
    }

    /// <summary>
    /// Calls Recover on every hero's attributes except the one on the field.
    /// </summary>
    void PlayerRecover()
    {
        for (int i = 0; i < allAttributes.Length; i++)
        {
            if (i != (int)CurrentPlayerType)
            {
                allAttributes[i].Recover();
            }
        }
    }

    /// <summary>
    /// Each hero's attributes are reset, then its weapon's HP and MP bonus is added; a warrior
    /// weapon with CalcHp 50 leaves warrior CurrentHP at its reset value plus 50. Indexes 0..2 here
    /// must match the PlayerType order used by allAttributes.
    /// </summary>
    public void reset()
    {
        float[] hps = new float[3];
        hps[0] = GameInfoManager.Instance.Bags.warriorWeapon.CalcHp();
        hps[1] = GameInfoManager.Instance.Bags.wizardWeapon.CalcHp();
        hps[2] = GameInfoManager.Instance.Bags.summonerWeapon.CalcHp();

        float[] mps = new float[3];
        mps[0] = GameInfoManager.Instance.Bags.warriorWeapon.CalcMp();
        mps[1] = GameInfoManager.Instance.Bags.wizardWeapon.CalcMp();
        mps[2] = GameInfoManager.Instance.Bags.summonerWeapon.CalcMp();

        for (int i = 0; i < allAttributes.Length; i++)
        {
            allAttributes[i].Reset();
            allAttributes[i].CurrentHP += hps[i];
            allAttributes[i].CurrentMP += mps[i];
        }
    }

    public void Update()
    {

    }

    public void OnPlayerDeath()
    {
        int playerCount = allAttributes.Length;
        int nextPlayer = -1;
        int select = (int)CurrentPlayerType;
        int current = select;
        // The scan starts at the current hero itself, then wraps; with current 1 and HP [30, 0, 0]
        // it checks 1, 2, then 0 and picks 0.
        for (int i = 0; i < playerCount; i++)
        {
            select = (current + i) % allAttributes.Length;
            if (allAttributes[select].CurrentHP > 0)
            {
                nextPlayer = select;
                break;
            }
        }

        // When no hero has HP left, the game ends instead of spawning a hero.
        if (nextPlayer == -1)
        {//all player dead
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_GAME_OVER);
        }
        else
        {//change player
            ChangePlayer((PlayerType)nextPlayer);
            // resetPosition is called on the hero just spawned, after ChangePlayer has already
            // placed it.
            CurrentPlayer.resetPosition();
        }
    }

    public void PollPlayer()
    {
        int select = (int)CurrentPlayerType;
        // Starts at the next hero, wrapping 2 to 0, and skips at most two dead ones; with current
        // 0 and HP [x, 0, 20] it tries 1, then settles on 2.
        select = select + 1 > 2 ? 0 : select + 1;
        for (int i = 0; i < 2; i++)
        {
            if (allAttributes[select].CurrentHP <= 0)
                select = select + 1 > 2 ? 0 : select + 1;
            else
                break;
        }

        // If both other heroes are dead, the two steps wrap back to the current hero and no swap
        // happens.
        if (select == (int)CurrentPlayerType) return;

        PlayerType st = (PlayerType)select;
        ChangePlayer(st);
    }

    public void AddGlobalBuff(int buffId)
    {
        DBC.COMMON_DBC dbc = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_BUFF_CFG);
        DBC_BUFF_CFG buffCfg = dbc.Search_Index_EQU<DBC_BUFF_CFG>(buffId);
        // When the lookup returns null nothing is added; a -1 from GetRealBuffId is skipped this
        // way only if no row has id -1.
        if (buffCfg == null)
        {
            return;
        }

        Buff buff = new Buff();
        buff.BuffCfg = buffCfg;
        // The buff is tied to whichever hero is current at this moment, so it must be added after
        // a swap, not before.
        buff.Me = CurrentPlayer;
        buff.Init();

        globalBuffs.Add(buff);
    }

    void InitBuffInLevel()
    {
        // Clearing first keeps repeated hero swaps from stacking the two level buffs.
        ClearAllBuff();

        int id = GetRealBuffId(GameInfoManager.Instance.buff01);
        AddGlobalBuff(id);
        id = GetRealBuffId(GameInfoManager.Instance.buff02);
        AddGlobalBuff(id);
    }

    /// <summary>
    /// Turns a chosen buff type into a row id: ATN adds the saved ATN level, so type value 10 with
    /// level 2 gives 12, and level 0 gives -1; other types pass through unchanged.
    /// </summary>
    int GetRealBuffId(int buffType)
    {
        int rId = buffType;
        BuffType t = (BuffType)buffType;
        switch (t)
        {
            case BuffType.ATN:
                if (GameInfoManager.Instance.Infos.BuffATNLevel != 0)
                    rId += GameInfoManager.Instance.Infos.BuffATNLevel;
                else
                    rId = -1;
                break;
            case BuffType.DEF:
                break;
            case BuffType.SuckBlood:
                break;
            default:
                break;
        }
        return rId;
    }

    public void ClearAllBuff()
    {
        if (globalBuffs != null)
            globalBuffs.Clear();
    }

    public void AddExp(int exp)
    {
        // Experience is added even at the level cap; only the level-up is blocked.
        allAttributes[(int)CurrentPlayerType].CurrentExp += exp;

        if (allAttributes[(int)CurrentPlayerType].Level >= 10)
        {// maximum level
            return;
        }
        else if (allAttributes[(int)CurrentPlayerType].CurrentExp >= allAttributes[(int)CurrentPlayerType].MaxExp)
        {
            allAttributes[(int)CurrentPlayerType].LevelUp(CurrentPlayerType);
            // The level-up particle is parented to the hero at its local origin and given a
            // LifeTime component.
            GameObject info = GameObjectManager.Instance.CreateGameObject("Particles/shengji");
            Utility.addComponent<LifeTime>(info);
            info.transform.parent = CurrentPlayer.transform;
            info.transform.localPosition = Vector3.zero;
        }
    }

    public bool DrinkBlueBottle()
    {
        // A bottle adds 1000 MP and uses up one bottle; with none left, a message key is pushed
        // and false is returned.
        if (GameInfoManager.Instance.Infos.ManaBottle > 0)
        {
            CurrentPlayer.AddMp(1000);
            GameInfoManager.Instance.Infos.ManaBottle -= 1;
            return true;
        }
        else
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_NoManaBottle");
            return false;
        }
        
    }

    public bool DrinkRedBottle()
    {
        // Same flow as DrinkBlueBottle, with 1000 HP and the blood bottle count.
        if (GameInfoManager.Instance.Infos.BloodBottle > 0)
        {
            CurrentPlayer.AddHp(1000);
            GameInfoManager.Instance.Infos.BloodBottle -= 1;
            return true;
        }
        else
        {
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_NoBloodBottle");
            return false;
        }
    }

    #region Calc Player Buff

    /// <summary>
    /// Each GetBuff method sums one field over the level-wide buffs and the current hero's own
    /// buffs, so CurrentPlayer must be set.
    /// </summary>
    internal float GetBuffAtn()
    {
        float result = 0;

        foreach (Buff b in globalBuffs)
        {
            result += b.BuffCfg.phyAttack;
        }

       foreach (Buff b in CurrentPlayer.buffManager.allBuff)
        {
            result += b.BuffCfg.phyAttack;
        }

       return result;
    }

    internal float GetBuffDef()
    {
        float result = 0;

        foreach (Buff b in globalBuffs)
        {
            result += b.BuffCfg.phyDefence;
        }

        foreach (Buff b in CurrentPlayer.buffManager.allBuff)
        {
            result += b.BuffCfg.phyDefence;
        }

        return result;
    }

    internal float GetBuffInt()
    {
        float result = 0;

        foreach (Buff b in globalBuffs)
        {
            result += b.BuffCfg.magicAttack;
        }

        foreach (Buff b in CurrentPlayer.buffManager.allBuff)
        {
            result += b.BuffCfg.magicAttack;
        }

        return result;
    }

    internal float GetBuffRes()
    {
        float result = 0;

        foreach (Buff b in globalBuffs)
        {
            result += b.BuffCfg.magicDefence;
        }

        foreach (Buff b in CurrentPlayer.buffManager.allBuff)
        {
            result += b.BuffCfg.magicDefence;
        }

        return result;
    }

    internal float GetBuffSuckBlood()
    {
        float result = 0;

        foreach (Buff b in globalBuffs)
        {
            result += b.BuffCfg.suckBlood;
        }

        foreach (Buff b in CurrentPlayer.buffManager.allBuff)
        {
            result += b.BuffCfg.suckBlood;
        }
        return result;
    }

    internal float GetBuffSuckMana()
    {
        float result = 0;

        foreach (Buff b in globalBuffs)
        {
            result += b.BuffCfg.suckMana;
        }

        foreach (Buff b in CurrentPlayer.buffManager.allBuff)
        {
            result += b.BuffCfg.suckMana;
        }
        return result;
    }

    #endregion
}
