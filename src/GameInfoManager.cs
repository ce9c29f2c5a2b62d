/*
 * Holds the player's saved progress and inventory behind one shared GameInfoManager and stores it
 * in PlayerPrefs. GameBaseInfo carries gold, bottles, stones, skill slots, buff levels and
 * per-level records, and is saved as one BinaryFormatter object encoded in Base64. GameBagInfo
 * writes each weapon under its own numbered key, plus a count and three equipped-weapon guids.
 * Initial subscribes HandlerEvents to level events, so finishing, losing or exiting a level
 * records results and saves. Shop and upgrade methods change Infos and many save at once; the
 * record arrays stay null until StartNewGame allocates them or LoadGameInfo replaces Infos with a
 * saved copy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GameInfoManager
{
    /// <summary>
    /// Created eagerly; GameBagInfo.WeaponLvUp reads and spends level-up stones through this
    /// instance specifically.
    /// </summary>
    static public readonly GameInfoManager Instance = new GameInfoManager();
    /// <summary>
    /// PlayerPrefs key under which the Base64 form of Infos is stored.
    /// </summary>
    static public string SaveInfoKey = "TowerSaveInfo";

    /// <summary>
    /// Serves both as the PlayerPrefs key for the stored version string and as the Localization key
    /// for the current one.
    /// </summary>
    static public string VersionKey = "Version";

    /// <summary>
    /// Upper bound for each bought buff level in BuyBuff, so levels run from 0 to 3.
    /// </summary>
    const int MaxBuffLevel = 3;

    public GameBaseInfo Infos { get; set;}
    public GameBagInfo Bags { get; set;}
    private GameStats gameStats;

    /// <summary>
    /// Two pre-battle selection slots, each holding a BuffType as an int, with -1 meaning empty;
    /// they live outside Infos, so they are not saved.
    /// </summary>
    public int buff01 = -1 ; 
    public int buff02 = -1;

    /// <summary>
    /// Infos starts with null arrays here and is only usable for levels and records after
    /// StartNewGame or LoadGameInfo.
    /// </summary>
    public GameInfoManager()
    {
        Infos = new GameBaseInfo();
        Bags = new GameBagInfo();
        gameStats = GameStats.EMPTY;
    }

    public GameStats CurrentGameStats()
    {
        return gameStats;
    }

    public void Initial()
    {
        // All four events go to HandlerEvents; GE_START_LEVEL has no branch there.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINISH_LEVEL, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_GAME_OVER, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_EXIT_LEVEL, HandlerEvents); 
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_LEVEL, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        //level Finish.
        if (gameEventId == GAME_EVENT_ID.GE_GAME_OVER ||
            gameEventId == GAME_EVENT_ID.GE_FINISH_LEVEL)
        {
            // Only the first parameter is read, and Convert.ToInt32 throws on non-numeric text;
            // the recorded values themselves come from RatingSystem and LoadScene inside
            // RecordLevelInfo.
            if (vParam.Count > 0)
            {
                int star = Convert.ToInt32(vParam[0]);
                RecordLevelInfo(star);
            }  

            // Saves even when nothing was recorded, for example a game over sent with no
            // parameters.
            SaveGameInfo(); 
        }
        else if (gameEventId == GAME_EVENT_ID.GE_EXIT_LEVEL)
        {
            // Progress is written before the state changes to MENU.
            SaveGameInfo();
            Return2MainMenu();
        }
    }

    #region GameStats
    public bool IsGameRuning()
    {
        return gameStats == GameStats.RUN;
    }

    public void PauseGame()
    {
        // While bullet time is playing, timeScale is left to it, so pausing then only changes
        // gameStats.
        gameStats = GameStats.PAUSE;
        if (!BulletTimeSystem.Instance.IsPlaying)
        {
            // A timeScale of 0 stops deltaTime-driven movement and physics until ResumeGame sets
            // it back.
            UnityEngine.Time.timeScale = 0f;
        }
        Debug.Log("PauseGame");
    }

    public void Return2MainMenu()
    {
        gameStats = GameStats.MENU;
    }

    public void ResumeGame()
    {
        gameStats = GameStats.RUN;
        if (!BulletTimeSystem.Instance.IsPlaying)
        {
            UnityEngine.Time.timeScale = 1f;
        }
        Debug.Log("ResumeGame"); 
    }

    public void StartLevel()
    {
        gameStats = GameStats.RUN; 
    }

    public void EnterMenu()
    {
        gameStats = GameStats.MENU;  
    }
    #endregion

    #region GameSave&Load
    /// <summary>
    /// Whenever the stored version differs from the localized one, the stored value is overwritten
    /// with the current one; the save itself is kept.
    /// </summary>
    public bool CheckSaveExist()
    {
        string currentLanguage = Localization.instance.currentLanguage;
        string currentVersion = Localization.instance.Get(VersionKey);
        string savedVersion = PlayerPrefs.GetString(VersionKey);
        if (savedVersion != currentVersion)
        {
            //存档过期
            PlayerPrefs.SetString(VersionKey, currentVersion); 
        }

        string saveInfoStr = PlayerPrefs.GetString(SaveInfoKey);
        // GetString returns an empty string for a missing key, which counts as no save.
        if (saveInfoStr == string.Empty) return false;

        GameBaseInfo temp = null;
        // Desrialize throws on a corrupt or non-Base64 string instead of returning null, so a
        // broken save surfaces here as an exception.
        temp = Desrialize<GameBaseInfo>(temp, saveInfoStr);
        return (temp == null) ? false : true;
    }
    /// <summary>
    /// 如果没有存档,返回false;
    /// </summary>
    /// <returns></returns>
    public bool LoadGameInfo()
    {
        string saveInfoStr = PlayerPrefs.GetString(SaveInfoKey);
        if (saveInfoStr == string.Empty)
        {
            LogManager.Log("没有存档可以读取.");  
            return false;
        }
        
        // Infos is replaced by the stored object, while Bags.Load reads its own separate keys.
        Infos = Desrialize<GameBaseInfo>(Infos, saveInfoStr);
        Bags.Load();
        return true;
    }

    public void SaveGameInfo()
    {
        // Base info and bag are written under separate keys, and PlayerPrefs.Save flushes here and
        // again inside Bags.Save.
        string saveInfoStr = Serialize<GameBaseInfo>(Infos);
        PlayerPrefs.SetString(SaveInfoKey, saveInfoStr);
        PlayerPrefs.Save();
        Bags.Save();
    }

    /// <summary>
    /// Unlocks the next level, then overwrites the level's best record only when the rating's stars
    /// beat the stored count, returning true only in that case. For example, level 2 with 1 stored
    /// star and a 3-star run sets levelsEnable[3] to 1 and replaces all five record fields at index
    /// 2, while another 3-star run only unlocks.
    /// </summary>
    public bool RecordLevelInfo(int levelIndex)
    {
        int thisLevelId = LoadScene.Instance.levelId;
        if (thisLevelId < Infos.levelsEnable.Length)
        {
            // The unlock happens whether or not the record improves.
            Infos.levelsEnable[thisLevelId + 1] = 1;

            // The comparison is strictly greater, so a tie keeps the older record together with
            // its time and hit counts.
            if (RatingSystem.Instance.LevelStar > Infos.recordStar[thisLevelId])
            {
                Infos.recordStar[thisLevelId] = RatingSystem.Instance.LevelStar;
                Infos.recordDoubleHit[thisLevelId] = (int)RatingSystem.Instance.maxDoubleHit;
                Infos.recordCostTime[thisLevelId] = RatingSystem.Instance.costTime;
                Infos.recordBehit[thisLevelId] = (int)RatingSystem.Instance.maxBehitDamage;
                Infos.recordTime[thisLevelId] = DateTime.Now.ToString();

                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Pairs each localized label with its stored value, one per line; an out-of-range levelId
    /// returns an empty string.
    /// </summary>
    public string GetLevelRecordDesc(int levelId)
    {    
        string str = string.Empty;
        if (levelId < Infos.recordStar.Length)
        {
            string Titile = Localization.instance.Get("Record_Title");
            string Time = Localization.instance.Get("Record_Time");
            string Behit = Localization.instance.Get("Record_Behit");
            string DoubleHit = Localization.instance.Get("Record_DoubleHit");
            string AllStar = Localization.instance.Get("Record_AllStar");
            string RecordTime = Localization.instance.Get("Record_GetRecordTime");

            str = Titile + "\n";
            // F2 keeps two decimals, so 83.456 seconds shows as 83.46.
            str += Time + Infos.recordCostTime[levelId].ToString("F2") + "\n";
            str += DoubleHit + Infos.recordDoubleHit[levelId] + "\n";
            str += Behit + Infos.recordBehit[levelId] + "\n";
            str += AllStar + Infos.recordStar[levelId] + "\n";
            str += RecordTime + Infos.recordTime[levelId];
        }
        return str;
    }

    /// <summary>
    /// A level counts as recorded once RecordLevelInfo has stamped its recordTime; an out-of-range
    /// levelId throws IndexOutOfRangeException.
    /// </summary>
    public bool IsLevelHaveRecord(int levelId)
    {
        bool ret = !string.IsNullOrEmpty(Infos.recordTime[levelId]);       
        return ret;
    }


    #endregion

    #region Serialize&Desrialize
    /// <summary>
    /// Resets base info and bag, grants and equips three starter weapons and starting stones, then
    /// saves at once, overwriting any existing save.
    /// </summary>
    public void StartNewGame()
    {
        Infos.StartNewGame();
        Bags.Clear();
        //weapon_01 Data.
        DBC.COMMON_DBC weapon_dbc = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_WEAPON);
        DBC_WEAPON dbc_w1, dbc_w2, dbc_w3;
        // FullOpen takes weapon table rows 100 to 102, while other versions take rows 0 to 2.
        if (VersionControl.Instance.CurrentVersion == VersionControl.Version.FullOpen)
        {
            dbc_w1 = weapon_dbc.Search_Index_EQU<DBC_WEAPON>(100);
            dbc_w2 = weapon_dbc.Search_Index_EQU<DBC_WEAPON>(101);
            dbc_w3 = weapon_dbc.Search_Index_EQU<DBC_WEAPON>(102);
        }
        else
        {
            dbc_w1 = weapon_dbc.Search_Index_EQU<DBC_WEAPON>(0);
            dbc_w2 = weapon_dbc.Search_Index_EQU<DBC_WEAPON>(1);
            dbc_w3 = weapon_dbc.Search_Index_EQU<DBC_WEAPON>(2);
        }

        // A new DBC_WEAPON is built from each table row. AddWeapon keys it by guid, and
        // EquipWeapon puts it in the warrior, wizard or summoner slot according to its type.
        DBC_WEAPON newWeapon1 = new DBC_WEAPON(dbc_w1);
        Bags.AddWeapon(ref newWeapon1);
        Bags.EquipWeapon(newWeapon1.guid);

        DBC_WEAPON newWeapon2 = new DBC_WEAPON(dbc_w2);
        Bags.AddWeapon(ref newWeapon2);
        Bags.EquipWeapon(newWeapon2.guid);

        DBC_WEAPON newWeapon3 = new DBC_WEAPON(dbc_w3);
        Bags.AddWeapon(ref newWeapon3);
        Bags.EquipWeapon(newWeapon3.guid);



        // Starting stock is two slot stones, one level-up stone and one level-1 strength stone.
        Infos.OpenSlotStone = 2;
        Infos.LevelUpStone = 1;
        Infos.StoneLv1 = 1;
        Infos.StoneLv2 = 0;
        Infos.StoneLv3 = 0;
        Infos.StoneLv4 = 0;

       

        SaveGameInfo();
    }
    /// <summary>
    /// BinaryFormatter output is Base64-encoded so it fits in a PlayerPrefs string. T must be
    /// serializable, and any failure is rethrown as a plain Exception carrying only the original
    /// message.
    /// </summary>
    static public string Serialize<T>(T obj)
    {
        try
        {
            var formatter = new BinaryFormatter();
            using (var ms = new MemoryStream())
            {
                formatter.Serialize(ms, obj);
                // 先设置当前流的位置为流的开始
                ms.Position = 0;
                // 把内存流对象里的内容全部读取到弄一个字节组里
                var bt = new byte[ms.Length];
                // After Serialize the stream sits at its end, so without the reset to 0 above,
                // Read would copy nothing and leave the buffer zero-filled.
                ms.Read(bt, 0, bt.Length);
                ms.Flush();
                ms.Close();

                // 把字节码转换成字符串
                return Convert.ToBase64String(bt);
            }
        }
        catch (Exception ex)
        {
            throw new Exception("序列化失败,原因:" + ex.Message);
        }
    }

    // 反序列化
    static public T Desrialize<T>(T obj, string str)
    {
        // The incoming obj is ignored and the result comes only from str. Empty or non-Base64 text
        // makes FromBase64String throw, and every failure is rethrown as a plain Exception, so bad
        // input never yields a default value.
        try
        {
            obj = default(T);
            var formatter = new BinaryFormatter();
            var bt = Convert.FromBase64String(str);
            using (var ms = new MemoryStream(bt))
            {
                // A stored object of another type fails the cast, and the catch below turns that
                // into the generic exception.
                obj = (T)formatter.Deserialize(ms);
                ms.Flush();
                ms.Close();
            }

            return obj;
        }
        catch (Exception ex)
        {
            obj = default(T);
            throw new Exception("反序列化失败,原因:" + ex.Message);
        }

    }
    #endregion


    #region 引导
    /// <summary>
    /// Out-of-range indices log an error and read as not shown; StartNewGame sizes the array to 10.
    /// </summary>
    public bool IsAlreadyShowTip(uint index)
    {
        if (index < Infos.AlreadyShowTips.Length)
        {
            return Infos.AlreadyShowTips[index];
        }
        LogManager.LogError("请求引导索引错误");
        return false;
    }

    /// <summary>
    /// Out-of-range indices are ignored; the flag is only persisted by the next SaveGameInfo.
    /// </summary>
    public void SetAlreadyShowTip(uint index)
    {
        if (index < Infos.AlreadyShowTips.Length)
        {
            Infos.AlreadyShowTips[index] = true;
            return;
        }
    }
    #endregion

    #region 战斗前选择增益Buff

    /// <summary>
    /// A buff already in either slot is cleared; otherwise it takes the first empty slot, and it is
    /// dropped when both are full. For example, slots (2,-1) become (2,5) on toggling 5, then
    /// (-1,5) on toggling 2, then (7,5) on toggling 7.
    /// </summary>
    public void ToggleSelectBuff(BuffType buffType)
    {
        int buffid = Convert.ToInt32(buffType);
        if (buff01 == buffid || buff02 == buffid)
        {
            CancelBuff(buffid);
        }
        else
        {
            AddBuff(buffid); 
        }
    }

    private void CancelBuff(int buffId)
    {
        if (buff01 == buffId)
        {
            buff01 = -1;
        }
        else if (buff02 == buffId)
        {
            buff02 = -1;
        }
    }

    /// <summary>
    /// buff01 is filled before buff02.
    /// </summary>
    private void AddBuff(int buffId)
    {
        if (buff01 == -1)
        { 
            buff01 = buffId;
        }
        else if (buff02 == -1)
        {
            buff02 = buffId;
        }
    }

    /// <summary>
    /// Raises the saved level of the given buff by one up to MaxBuffLevel without charging gold,
    /// and saves even when the level is capped or the type is unlisted.
    /// </summary>
    internal void BuyBuff(BuffType buffType)
    {
        switch (buffType)
        {
            case BuffType.ATN:
                if (Infos.BuffATNLevel < MaxBuffLevel)
                {
                    Infos.BuffATNLevel++;
                }
                break;

            case BuffType.DEF:
                if (Infos.BuffDefLevel < MaxBuffLevel)
                {
                    Infos.BuffDefLevel++;
                }
                break;
            case BuffType.INT:
                if (Infos.BuffINTLevel < MaxBuffLevel)
                {
                    Infos.BuffINTLevel++;
                }
                break;
            case BuffType.RES:
                if (Infos.BuffRESLevel < MaxBuffLevel)
                {
                    Infos.BuffRESLevel++;
                }
                break;
            case BuffType.SuckBlood:
                if (Infos.BuffBLOODLevel < MaxBuffLevel)
                {
                    Infos.BuffBLOODLevel++;
                }
                break;
            case BuffType.SuckMana:
                if (Infos.BuffMANALevel < MaxBuffLevel)
                {
                    Infos.BuffMANALevel++;
                }
                break;
            default:
                break;
        }
        SaveGameInfo();
    }
    #endregion

    /// <summary>
    /// Reads index levelIndex - 1, so levelIndex is 1-based here, unlike GetLevelEnable; a
    /// levelIndex of 0 throws.
    /// </summary>
    internal int GetLevelHard(int levelIndex)
    {
        return Infos.levelsEnable[levelIndex - 1]; 
    }

    /// <summary>
    /// True only for an in-range index whose entry is exactly 1; a negative index passes the length
    /// check and throws.
    /// </summary>
    internal bool GetLevelEnable(int levelIndex)
    {
        if (levelIndex < Infos.levelsEnable.Length && Infos.levelsEnable[levelIndex] == 1)
        { 
            return true; 
        }
        return false;
    }

    /// <summary>
    /// 1-based like GetLevelHard, and capped at 3.
    /// </summary>
    private void AddlevelHard(int levelIndex)
    {
        if (Infos.levelsEnable[levelIndex - 1] < 3)
        {
            Infos.levelsEnable[levelIndex - 1]++;
        }
    }

    /// <summary>
    /// Goes through the Gold setter, so GE_CHANGE_GOLD is pushed; there is no floor for negative
    /// amounts and nothing is saved here.
    /// </summary>
    public void AddGold(int gold)
    {
        Infos.Gold += gold;
    }

    internal bool IsWeaponEquip(string id)
    {
        return Bags.IsWeaponEquiped(id);
    }

    internal void SellWeapon(string guid)
    {
        // The weapon's GetGold value is credited, or 0 for an unknown guid; the removal is not
        // saved here.
        int goldAdd = Bags.SellWeapon(guid);
        AddGold(goldAdd);
    }

    internal void EquipWeapon(string currentWeaponId)
    {
        Bags.EquipWeapon(currentWeaponId);
    }

    internal DBC_WEAPON WeaponLevelUp(string wGuid)
    {
        // Returns the weapon whether or not it was upgraded, or null for an unknown guid.
        DBC_WEAPON weaponLvUp = Bags.WeaponLvUp(wGuid);     
        return weaponLvUp;
    }

    internal DBC_WEAPON GetWeapon(string currentWeaponId)
    {
        DBC_WEAPON weapon;     
        if (Bags.allWeapons.TryGetValue(currentWeaponId, out weapon))
        {
            return weapon; 
        } 
        return null;
    }

    /// <summary>
    /// Unlisted stone types return 0.
    /// </summary>
    public int GetStoneNum(StoneType stoneType)
    {
        int num = 0;
        switch (stoneType)
        {
            case StoneType.StoneOne:
                num = Infos.StoneLv1;
                break;
            case StoneType.StoneTwo:
                num = Infos.StoneLv2;
                break;
            case StoneType.StoneThree:
                num = Infos.StoneLv3;
                break;
            case StoneType.StoneFour:
                num = Infos.StoneLv4;
                break;
            default:
                break;
        }
        return num;
    }

    internal int GetSlotStoneNum()
    {
        return Infos.OpenSlotStone;
    }

    /// <summary>
    /// Decrements with no floor and without saving.
    /// </summary>
    internal void ReduceSlotStone()
    {
        Infos.OpenSlotStone--;
    }

    /// <summary>
    /// Each count stops at 0 and unlisted types change nothing; nothing is saved here.
    /// </summary>
    internal void ReduceLvStone(StoneType selStoneIndex)
    {
        switch (selStoneIndex)
        {
            case StoneType.StoneOne:
                if (Infos.StoneLv1 > 0)
                {
                    Infos.StoneLv1--;
                }
                break;
            case StoneType.StoneTwo:
                if (Infos.StoneLv2 > 0)
                {
                    Infos.StoneLv2--;
                }
                break;
            case StoneType.StoneThree:
                if (Infos.StoneLv3 > 0)
                {
                    Infos.StoneLv3--;
                }
                break;
            case StoneType.StoneFour:
                if (Infos.StoneLv4 > 0)
                {
                    Infos.StoneLv4--;
                }
                break;
            default:
                break;
        }
    }

    internal int GetGoldNum()
    {
        return Infos.Gold;
    }

    internal int GetBloodBottleNum()
    {
        return Infos.BloodBottle;
    }

    internal int GetManaBottleNum()
    {
        return Infos.ManaBottle;
    }

    /// <summary>
    /// The price is the localization entry Gold_Blood parsed as an int, and a non-numeric entry
    /// throws FormatException.
    /// </summary>
    public bool BuyBloodBottle()
    {
        int goldnum = Convert.ToInt32(Localization.instance.Get("Gold_Blood"));
        return BuyBloodBottle(goldnum);
    }

    public bool BuyManaBottle()
    {
        int goldnum = Convert.ToInt32(Localization.instance.Get("Gold_Mana"));
        return BuyManaBottle(goldnum);
    }

    /// <summary>
    /// Gold is charged first, which already saves once; the second save stores the new bottle
    /// count.
    /// </summary>
    internal bool BuyBloodBottle(int costGold)
    {
        if (CheckAndReduceGold(costGold))
        {
            Infos.BloodBottle++; 
            SaveGameInfo();
            return true;
        }
        return false;
    }

    internal bool BuyManaBottle(int costGold)
    {
        if (CheckAndReduceGold(costGold))
        {
            Infos.ManaBottle++;
            SaveGameInfo();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing when gold is short, and unlike the bottle purchases it returns no result.
    /// </summary>
    internal void BuyOpenSlotStone(int openSlotStoneGold)
    {
        if (CheckAndReduceGold(openSlotStoneGold))
        {
            Infos.OpenSlotStone++;
            SaveGameInfo();
        }
    }

    internal void BuyLevelUpStone(int levelUpStoneGold)
    {
        if (CheckAndReduceGold(levelUpStoneGold))
        {
            Infos.LevelUpStone++;
            SaveGameInfo();
        }
    }

    internal void BuyStrengthStone1(int strengthStone1)
    {
        if (CheckAndReduceGold(strengthStone1))
        {
            Infos.StoneLv1++;
            SaveGameInfo();
        }
    }

    internal void BuyStrengthStone2(int strengthStone2)
    {
        if (CheckAndReduceGold(strengthStone2))
        {
            Infos.StoneLv2++;
            SaveGameInfo();
        }
    }

    internal void BuyStrengthStone3(int strengthStone3)
    {
        if (CheckAndReduceGold(strengthStone3))
        {
            Infos.StoneLv3++;
            SaveGameInfo();
        }
    }

    internal void BuyStrengthStone4(int strengthStone4)
    {
        if (CheckAndReduceGold(strengthStone4))
        {
            Infos.StoneLv4++;   
            SaveGameInfo();
        }
    }

    /// <summary>
    /// Deducts only when gold covers the whole cost. For example, 100 gold against a cost of 150
    /// stays 100 and returns false, while a cost of 100 leaves 0 and returns true; a negative cost
    /// always passes and adds gold.
    /// </summary>
    public bool CheckAndReduceGold(int goldNum)
    {
        if (Infos.Gold >= goldNum)
        {
            Infos.Gold -= goldNum;
            SaveGameInfo();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the same value as GetSlotStoneNum.
    /// </summary>
    internal int GetOpenSlotNum()
    {
        return Infos.OpenSlotStone;
    }

    internal int GetLevelupStoneNum()
    {
        return Infos.LevelUpStone;
    }

    internal int GetAttackStone1Num()
    {
        return Infos.StoneLv1;
    }

    internal int GetAttackStone2Num()
    {
        return Infos.StoneLv2;
    }

    internal int GetAttackStone3Num()
    {
        return Infos.StoneLv3;
    }

    internal int GetAttackStone4Num()
    {
        return Infos.StoneLv4;
    }
}


/// <summary>
/// BinaryFormatter stores every field, including private ones and auto-property backing fields, so
/// PlayerAttribute must be serializable too.
/// </summary>
[Serializable]
public class GameBaseInfo
{
    public GameBaseInfo()
    {
    }


    private int _Gold;
    /// <summary>
    /// BinaryFormatter restores _Gold directly, so loading a save raises no GE_CHANGE_GOLD, while
    /// every assignment through this setter does.
    /// </summary>
    public int Gold
    {
        get
        {
            return _Gold;
        }
        set
        {
            _Gold = value;
            //Update UI;
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_CHANGE_GOLD, _Gold);
        }
    }


    public int BloodBottle { get; set;}
    public int ManaBottle { get; set; }

    //开孔石
    public int OpenSlotStone { get; set; }  
    //升级石
    public int LevelUpStone { get; set; }
    //强化石A 
    public int StoneLv1 { get; set; }
    //强化石B 
    public int StoneLv2 { get; set; }
    //强化石C
    public int StoneLv3 { get; set; }
    //强化石D 
    public int StoneLv4 { get; set; }   



    //第一关通关记录.
    public int[] levelsEnable; 

    //第一关成绩记录 7个关卡，错误、双重攻击次数, 通关时间记录.
    public int[] recordStar;
    /// <summary>
    /// Like levelsEnable and recordStar, these are indexed by level id and sized 50 by
    /// StartNewGame.
    /// </summary>
    public float[] recordCostTime;
    public int[] recordDoubleHit;
    public int[] recordBehit;
    public string[] recordTime;
    
    //战士技能①②③安装位置
    public int W_Skill_Crash { get; set;}
    public int W_Skill_Rotation { get; set;}
    public int W_Skill_Parry { get; set;}
    public int W_Skill_Common01 { get; set;}
    public int W_Skill_Common02 { get; set;}
    public int W_Skill_Common03 { get; set;}
    public int W_Skill_Common04 { get; set;}

    //法师技能①②③安装技能位置
    public int Wi_Skill_Common { get; set;}
    public int Wi_Skill_Icicle { get; set;}
    public int Wi_Skill_Laser { get; set;}
    public int Wi_Skill_FireRain { get; set;}

    //召唤师技能①②③安装技能位置
    public int S_Skill_CallPuppet { get; set;}
    public int S_Skill_Betray { get; set;}
    public int S_Skill_Trap { get; set;}
    public int S_Skill_Common01 { get; set;}
    public int S_Skill_Common02 { get; set;}
    public int S_Skill_Common03 { get; set;}
    public int S_Skill_Common04 { get; set;}

    //玩家属性值  战士，法师， 召唤师
    public PlayerAttribute W_Attribute;
    public PlayerAttribute Wi_Attribute;
    public PlayerAttribute S_Attribute;

    //进入游戏前buff 初级，中级，高级状态。
    public int BuffATNLevel { get; set; }
    public int BuffDefLevel { get; set; }
    public int BuffINTLevel { get; set; }
    public int BuffRESLevel { get; set; }
    public int BuffBLOODLevel { get; set; }
    public int BuffMANALevel { get; set; }


    //paper index show.
    public bool[] AlreadyShowTips;


    /// <summary>
    /// Builds a fresh profile: new attributes for all three classes, fixed skill slot ids and
    /// zeroed buffs. Only level 0 is unlocked unless IsOpenAllScenes is "1", starting gold and
    /// bottles come from the version or localization, and the records are empty. Stone counts are
    /// left to GameInfoManager.StartNewGame.
    /// </summary>
    public void StartNewGame()
    {
        ///角色属性
        W_Attribute = new PlayerAttribute();
        W_Attribute.AsNewWarrior();
        //战士技能①②③安装位置
        W_Skill_Crash = 21;
        W_Skill_Rotation = 41;
        W_Skill_Parry = 31;
        W_Skill_Common01 = 11;
        W_Skill_Common02 = 12;
        W_Skill_Common03 = 13;
        W_Skill_Common04 = 14;

        Wi_Attribute = new PlayerAttribute();
        Wi_Attribute.AsNewWizard();

        //法师技能①②③安装技能位置
        Wi_Skill_Common = 51;
        Wi_Skill_Icicle = 61;
        Wi_Skill_Laser = 71;
        Wi_Skill_FireRain = 81;

        S_Attribute = new PlayerAttribute();
        S_Attribute.AsNewSummoner();

        //召唤师技能①②③安装技能位置
        S_Skill_CallPuppet = 95;
        S_Skill_Betray = 100;
        S_Skill_Trap = 110;
        S_Skill_Common01 = 91;
        S_Skill_Common02 = 92;
        S_Skill_Common03 = 93;
        S_Skill_Common04 = 94;

        //进入游戏前buff 初级，中级，高级状态。
        BuffATNLevel = 0;
        BuffDefLevel = 0;
        BuffINTLevel = 0;
        BuffRESLevel = 0;
        BuffBLOODLevel = 0;
        BuffMANALevel = 0;


        ///关卡完成情况
        levelsEnable = new int[50];
        levelsEnable[0] = 1;

        string isOpenAll = Localization.instance.Get("IsOpenAllScenes");
        // When the flag is set, all 50 entries become 1.
        if (isOpenAll ==  "1")
        {
            for (int i = 0; i < 50; i++)
            {
                levelsEnable[i] = 1;
            }
        } 

        if (VersionControl.Instance.CurrentVersion == VersionControl.Version.FullOpen)
        {
            // Each Gold assignment here pushes GE_CHANGE_GOLD.
            Gold = 20000;
            BloodBottle = 30;
            ManaBottle = 30;
        }
        else
        {
            Gold = Convert.ToInt32(Localization.instance.Get("DefaultValue_Gold"));
            BloodBottle = Convert.ToInt32(Localization.instance.Get("DefaultValue_BloodBottle"));
            ManaBottle = Convert.ToInt32(Localization.instance.Get("DefaultValue_ManaBottle"));
        }

        recordStar = new int[50];
        recordCostTime = new float[50];
        recordDoubleHit = new int[50];
        recordBehit = new int[50]; 
        recordTime = new string[50];

        // Ten tip flags, all starting false.
        AlreadyShowTips = new bool[10];
        for (int i = 0; i < AlreadyShowTips.Length; i++)
        {
            AlreadyShowTips[i] = false; 
        }

    }
}

/// <summary>
/// Weapon inventory keyed by guid, with one equipped weapon per class; Save and Load write each
/// weapon under its own key.
/// </summary>
public class GameBagInfo
{
    /// <summary>
    /// Weapon i is stored under this prefix followed by i, such as GameWeapon_0.
    /// </summary>
    private static string weaponSaveKey = "GameWeapon_";
    private static string weaponNumSaveKey = "GameWeapon_Num_";
    private static string wWeaponKey = "wCurrentWeapon";
    private static string wiWeaponKey = "wiCurrentWeapon";
    private static string sWeaponKey = "sCurrentWeapon";

    public Dictionary<string, DBC_WEAPON> allWeapons;

    public DBC_WEAPON warriorWeapon;
    public DBC_WEAPON wizardWeapon;
    public DBC_WEAPON summonerWeapon;

    public GameBagInfo()
    {

        Debug.LogWarning("Initial Bag.");
        allWeapons = new Dictionary<string, DBC_WEAPON>();
    }

    public void Clear()
    {
        allWeapons.Clear();
        warriorWeapon = null;
        wizardWeapon = null;
        summonerWeapon = null;
    }

    /// <summary>
    /// Weapons are renumbered 0 to Count-1 in dictionary order on every save; keys above the new
    /// count remain but are never read, because Load trusts the count.
    /// </summary>
    public void Save()
    {
        //allWeapons Count;
        PlayerPrefs.SetString(weaponNumSaveKey, allWeapons.Count.ToString());

        //Save weapons.
        int index = 0;
        foreach(DBC_WEAPON weapon in allWeapons.Values)
        {
            string savedStr = GameInfoManager.Serialize<DBC_WEAPON>(weapon);
            PlayerPrefs.SetString(weaponSaveKey + index, savedStr);
            index++;
        }
        //Save equip information.
        if (warriorWeapon != null)
        { 
            PlayerPrefs.SetString(wWeaponKey, warriorWeapon.guid);
        }
        if (wizardWeapon != null)
        { 
            PlayerPrefs.SetString(wiWeaponKey, wizardWeapon.guid);
        }
        if (summonerWeapon != null)
        {
            PlayerPrefs.SetString(sWeaponKey, summonerWeapon.guid); 
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Clears first so a reload does not add entries twice, and a missing count key leaves the bag
    /// empty. Each loaded guid is matched against the three stored equipped guids to restore the
    /// slots.
    /// </summary>
    public void Load()
    {
        Clear();

        string weaponNum = PlayerPrefs.GetString(weaponNumSaveKey);
        if (!string.IsNullOrEmpty(weaponNum))
        {
            string wWeaponInfo = PlayerPrefs.GetString(wWeaponKey);
            string wiWeaponInfo = PlayerPrefs.GetString(wiWeaponKey);
            string sWeaponInfo = PlayerPrefs.GetString(sWeaponKey);
            int num = Convert.ToInt32(weaponNum);
            for (int i = 0; i < num; i++)
            {
                DBC_WEAPON weapon = new DBC_WEAPON();
                string savedStr = PlayerPrefs.GetString(weaponSaveKey + i);       
                weapon = GameInfoManager.Desrialize<DBC_WEAPON>(weapon,savedStr);
                // Desrialize throws on a missing or bad entry rather than returning null.
                if (weapon != null)
                {
                    allWeapons.Add(weapon.guid, weapon); 
                } 

                // A weapon fills at most one slot, checked in warrior, wizard, summoner order.
                if (weapon.guid == wWeaponInfo)
                { 
                    warriorWeapon = weapon;
                }
                else if (weapon.guid == wiWeaponInfo)
                {
                    wizardWeapon = weapon;  
                }
                else if (weapon.guid == sWeaponInfo)
                {
                    summonerWeapon = weapon;
                }

                
            }
        }
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException when the guid is already present.
    /// </summary>
    public void AddWeapon(ref DBC_WEAPON newWeapon)
    {
        allWeapons.Add(newWeapon.guid, newWeapon); 
    }

    /// <summary>
    /// The slot is chosen by type, with 0 for warrior, 1 for wizard and 2 for summoner; other types
    /// and unknown ids change nothing, and the replaced weapon stays in the bag.
    /// </summary>
    public void EquipWeapon(string weaponId)
    {
        DBC_WEAPON weapon;
        if (allWeapons.TryGetValue(weaponId, out weapon))
        {
            switch (weapon.type)
            {
                case 0:
                    warriorWeapon = weapon;
                    break;
                case 1:
                    wizardWeapon = weapon;
                    break;
                case 2:
                    summonerWeapon = weapon;
                    break;
                default:
                    break;
            }
        }  
    }

    public bool IsWeaponEquiped(string weaponId)
    {
        if ((warriorWeapon != null && weaponId == warriorWeapon.guid)
            || (wizardWeapon != null && weaponId == wizardWeapon.guid)
            || (summonerWeapon != null && weaponId == summonerWeapon.guid))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns GetGold for a known guid or 0 otherwise; Remove does nothing for a missing key.
    /// </summary>
    internal int SellWeapon(string guid)
    {
        
        int gold = 0;
        DBC_WEAPON weapon;
        if (allWeapons.TryGetValue(guid, out weapon))
        {
            gold = weapon.GetGold(); 
        }
        allWeapons.Remove(guid);
        return gold;
    }

    /// <summary>
    /// When quality is below Define.MaxQuality and a level-up stone is available, this adds one
    /// quality, spends one stone and vibrates the device; with no stone it pushes a message event
    /// instead. Returns the weapon in every case, or null for an unknown guid, and nothing is saved
    /// here.
    /// </summary>
    internal DBC_WEAPON WeaponLvUp(string wGuid)
    {
        DBC_WEAPON weapon = null;
        if (allWeapons.TryGetValue(wGuid, out weapon))
        {
            if (weapon.quality < Define.MaxQuality)
            {
                if (GameInfoManager.Instance.Infos.LevelUpStone > 0)
                {
                    weapon.AddQuality();
                    GameInfoManager.Instance.Infos.LevelUpStone--;
                    Handheld.Vibrate();
                }
                else
                {
                    CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_NeedLevelUpStone");
                }
                
            }
        }
        return weapon;
    }
}
