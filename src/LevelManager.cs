/*
 * Drives a level from start to finish. A GE_START_LEVEL event carrying a level index and
 * difficulty resets the board, filters the level-config table down to that level's rows, resets
 * bullet time and, when the scene config enables automatic spawning, releases the first wave. A
 * wave is the set of rows sharing a waveId; NextWave turns each row into a GE_NEW_MONSTER event,
 * adds its count to AllMonsterNum, and keeps the longest waveTime as the wait before the next
 * wave. A wave id with no rows sets StartCountingFinish. GE_EXIT_LEVEL clears the field and
 * returns to the menu, and GE_FINISH_LEVEL clears it and scores the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBC;
using UnityEngine;

public class LevelManager
{
    public int AllMonsterNum { get; set; }
    public int DeadMonsterNum { get; set; }
    public int CurrentLevelIndex { get; set; }
    public int CurrentLevelHard { get; set; }
    public int TimeForNextWave { get; set; }
    public int CurrentWaveIndex { get; set; }
    public int CurrentLevelTime { get; set; }
    public float waveStartTime { get; set; }

    private bool StartCountingFinish { get; set; }//判断自动刷怪怪物已经发送(没发送其实已经清理了),如果挑战模式怪物没引发完过关
    private DBC.COMMON_DBC levelConfigs;
    private List<DBC_LEVEL_CFG> currentLevelWaves;
    public List<DBC_LEVEL_CFG> CurrentWaveInfo { get; set; }//没有时表示已经发送了全部怪物

    private static readonly LevelManager instance = new LevelManager();
    public static LevelManager Instance
    {
        get
        {
            return instance;
        }
    }

    public LevelManager()
    {
        // Handlers are bound when Instance is first touched, and since the singleton is created
        // only once, they are registered only once.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_LEVEL, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_EXIT_LEVEL, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINISH_LEVEL, HandlerEvents);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_START_LEVEL)
        {
            LogManager.LogError("Recv StartLevel Events");
            // Any other parameter count is ignored, so a start event must carry the level index
            // followed by the difficulty.
            if (vParam.Count == 2)
            {
                GameInfoManager.Instance.StartLevel();
                int levelIndex = Convert.ToInt32(vParam[0]);
                int levelHard = Convert.ToInt32(vParam[1]);
                StartLevel(levelIndex, levelHard);
                LogManager.LogError("StartLevel(levelIndex, levelHard);");
                // Rating starts after StartLevel, so the time star measures from the end of level
                // setup.
                RatingSystem.Instance.StartRating();//评分

            }
        }
        else if (gameEventId == GAME_EVENT_ID.GE_EXIT_LEVEL)
        {
            ResetGame();
            GameInfoManager.Instance.EnterMenu();
        }
        else if (gameEventId == GAME_EVENT_ID.GE_FINISH_LEVEL)
        {
            MonsterGenerator.Instance.DestroyAllNPC();
            RatingSystem.Instance.CalcStarNum();
        }
    }

    public void loadLevelConfig()
    {
        levelConfigs = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_LEVEL_CFG);
        if (levelConfigs == null)
        {
            LogManager.Log("找不到关卡配置文件...");
        }
        // -1 marks that no level has started yet.
        CurrentLevelIndex = -1;
    }

    public void Initial()
    {
        if (levelConfigs == null)
        {
            loadLevelConfig();
        }
    }

    public void StartLevel(int levelIndex, int hard)
    {
        // ClearLevelCfg sets CurrentLevelIndex to 0, so the index and difficulty must be assigned
        // after it and before LoadLevelWavesInfo, which filters on them.
        ClearLevelCfg();
        if (Tower.Instance != null)
        {
            // Tower.Instance is set in the tower's Start, so it is null until a tower object has
            // started in the scene.
            Tower.Instance.reset(hard);
        }
        CurrentLevelIndex = levelIndex;
        CurrentLevelHard = hard;
        LoadLevelWavesInfo();
        LogManager.Log("开始第" + CurrentLevelIndex + "关...");
        BulletTimeSystem.Instance.Reset();  
        // If the scene does not spawn automatically, no wave is released here.
        if (LoadScene.Instance.currentSceneCfg.autoNewMonster == 1)
        {
            FlashNextWave();
        }        
    }

    public void ClearLevelCfg()
    {
        PlayerManager.Instance.reset();
        MonsterGenerator.Instance.DestroyAllNPC();
        if (CurrentWaveInfo != null)
        {
            CurrentWaveInfo.Clear();
        }
        else
        {
            CurrentWaveInfo = new List<DBC_LEVEL_CFG>();
        }

        if (currentLevelWaves != null)
        {
            currentLevelWaves.Clear();
        }
        else
        {
            currentLevelWaves = new List<DBC_LEVEL_CFG>();
        }
        CurrentLevelIndex = 0;
        TimeForNextWave = 0;
        CurrentWaveIndex = 0;
        // The wave clock restarts at clear time, and TimeForNextWave starts at 0.
        waveStartTime = TimeSystem.Instance.GetTimeNow();
        CurrentLevelTime = 0;

        DeadMonsterNum = AllMonsterNum = 0;
        StartCountingFinish = false;
    }

    private void LoadLevelWavesInfo()
    {
        currentLevelWaves = new List<DBC_LEVEL_CFG>();
        for (int count = levelConfigs.Dicts.Count, i = 0; i < count; i++)
        {
            DBC_LEVEL_CFG waveCfg = (DBC_LEVEL_CFG)levelConfigs.Dicts[i];
            if (waveCfg == null)
            {
                count++;
                continue;
            }
            
            // Keeps only rows matching both the current level and the current difficulty, in table
            // order.
            if (waveCfg.levelId == this.CurrentLevelIndex && waveCfg.hardType == this.CurrentLevelHard)
            {
                currentLevelWaves.Add(waveCfg);
            }
        }
        LogManager.LogError("levelIndex:" + CurrentLevelIndex + " HardType:" + CurrentLevelHard + "count:" + this.currentLevelWaves.Count);
    }

    public void Tick()
    {
    }

    private bool NeedOpenNextWave()
    {
        // For example, a wave started at time 100 with TimeForNextWave 30 gives true from 130 on,
        // until StartCountingFinish is set.
        if ((TimeSystem.Instance.GetTimeNow() - waveStartTime) >=TimeForNextWave &&
            !StartCountingFinish)
        {
            return true;
        }

        return false;
    }

    public bool FlashNextWave()
    {
        // Uses post-increment: the current index is loaded and CurrentWaveIndex advances even if
        // that wave is empty, so the first call loads wave 0.
        return NextWave(CurrentWaveIndex++);
    }

    public bool NextWave(int waveIndex)
    {
        ReadWaveInfo(waveIndex);
        if (CurrentWaveInfo.Count != 0)
        {

            foreach (DBC_LEVEL_CFG monsterInfo in CurrentWaveInfo)
            {
                waveStartTime = TimeSystem.Instance.GetTimeNow();
                // TimeForNextWave never shrinks within a level: it keeps the largest waveTime seen
                // since ClearLevelCfg, so rows with 20 and then 30 leave 30.
                TimeForNextWave = monsterInfo.waveTime > TimeForNextWave ? monsterInfo.waveTime : TimeForNextWave;

                List<string> monsterInfoData = new List<string>();
                monsterInfoData.Add(monsterInfo.enemyId.ToString());
                monsterInfoData.Add(monsterInfo.posIndex.ToString());
                monsterInfoData.Add(monsterInfo.num.ToString());

                // Parameters travel as strings in the order enemyId, posIndex, num.
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_NEW_MONSTER, monsterInfoData);

                AllMonsterNum += monsterInfo.num;
                LogManager.Log("开始刷新第" + waveIndex + "波怪物...");
                LogManager.Log("离下一波怪物刷新还有" + TimeForNextWave + "秒...");
            }
            return true;
        }
        else
        {
            // The first wave id with no rows ends spawning for the level, and NextWave returns
            // false from then on.
            StartCountingFinish = true;
            LogManager.Log("所有怪物已经生成");
            return false;
        }
    }

    private void ReadWaveInfo(int waveIndex)
    {
        if (currentLevelWaves == null)
            return;
        // Replaces the list instead of clearing it, so a reference taken from CurrentWaveInfo
        // earlier keeps its old rows.
        CurrentWaveInfo = new List<DBC_LEVEL_CFG>();
        foreach (DBC_LEVEL_CFG waveCfg in currentLevelWaves)
        {
            if (waveCfg.waveId == waveIndex)
            {
                CurrentWaveInfo.Add(waveCfg);
            }
        }
        LogManager.LogError("wave index:" + waveIndex + " count:" + CurrentWaveInfo.Count);
    }

    private void ResetGame()
    {
        MonsterGenerator.Instance.DestroyAllNPC();
        PlayerManager.Instance.reset();
        DoubleHitSystem.Instance.Clear();
        // Stopping bullet time restores the normal time scale before the menu is shown.
        BulletTimeSystem.Instance.Stop();
    }

}
