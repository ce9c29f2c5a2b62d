/*
 * Singleton that spawns, tracks and queries monsters for a level. Initial registers it for
 * GE_START_GAME and GE_NEW_MONSTER. The start event caches the scene root and eight born positions
 * from the scene config. Each new-monster event spawns monsters around a born position and arms
 * the wave check. Each Update call then checks, at most once per time unit, whether any enemy
 * remains; when none do, it asks LevelManager for the next wave or, failing that, pushes
 * GE_FINISH_LEVEL.
 */
using System.Collections.Generic;
using UnityEngine;
using DBSystem;

public class MonsterGenerator {
    public static readonly MonsterGenerator Instance = new MonsterGenerator();

    private MonsterGenerator() {
    }

    private GameObject mSceneRoot;

    private List<Monster> mAllNPC = new List<Monster>();

    private bool startCheckFinish;
    private float lastCheckTime;

    public GameObject SceneRoot {
        get { return mSceneRoot; }
    }

    /// <summary>
    /// One slot per BornPositionIndex value before Max, eight in all, filled on GE_START_GAME.
    /// </summary>
    private Vector3[] bornPositions = new Vector3[(int) BornPositionIndex.Max];

    public void Initial() {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_NEW_MONSTER, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, HandlerEvents);
    }

    public void Update() {
        CheckGameOver();
    }

    /// <summary>
    /// Only stops the wave check; the monster list is left untouched.
    /// </summary>
    public void Clear() {
        startCheckFinish = false;
    }

    private void CheckGameOver() {
        if (!startCheckFinish) {
            return;
        }
        // Scenes whose autoNewMonster is 0 never advance waves or finish the level here.
        if (LoadScene.Instance.currentSceneCfg.autoNewMonster == 0) {
            return;
        }
        bool gameOver = false;
        float curTime = TimeSystem.Instance.GetTimeNow();
        // lastCheckTime starts at 0, so the first check runs as soon as the time reaches 1.
        if (curTime - lastCheckTime >= 1f) {
            lastCheckTime = curTime;
            gameOver = true;
            // Allied monsters do not hold a wave open; an empty list also counts as cleared.
            foreach (Monster npc in mAllNPC) {
                if (npc.IsEnemy()) {
                    gameOver = false;
                    break;
                }
            }
            if (gameOver) {
                // false means no wave is left, so the check is switched off before the finish
                // event is pushed.
                bool ret = LevelManager.Instance.FlashNextWave();
                if (!ret) {
                    startCheckFinish = false;
                    FinishLevel();
                }
            }
        }
    }

    public void FinishLevel() {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_FINISH_LEVEL, LevelManager.Instance.CurrentLevelIndex);
    }

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam) {
        if (gameEventId == GAME_EVENT_ID.GE_NEW_MONSTER) {
            // Parameters are the monster id, the born position index (-1 for random) and the
            // count; any other parameter count is ignored. Each monster is offset from the born
            // position by NewMonsterRadius times a random horizontal direction.
            if (vParam.Count == 3) {
                int monsterId = System.Convert.ToInt32(vParam[0]);
                int bornPosIndex = System.Convert.ToInt32(vParam[1]);
                int newNum = System.Convert.ToInt32(vParam[2]);
                Vector3 bornPos = GetBornPos(bornPosIndex);

                float itemR = LoadScene.Instance.currentSceneCfg.NewMonsterRadius;
                for (int i = 0; i < newNum; ++i) {
                    Vector3 itemPos = bornPos + itemR * Utility.getRandomHorizonDir();
                    NewMonster(itemPos, monsterId);
                }
                // The check is armed only after spawning, so the empty list before the first spawn
                // cannot end a wave.
                startCheckFinish = true;
            }
        }
        else if (gameEventId == GAME_EVENT_ID.GE_START_GAME) {
            // This event must come before any spawn, because newNPC parents monsters under
            // mSceneRoot and GetBornPos reads the cached positions.
            mSceneRoot = GameObject.Find(Scene.SceneRootName);
            InitialBornPos();
        }
    }

    private void InitialBornPos() {
        for (int i = 0; i < bornPositions.Length; ++i) {
            bornPositions[i] = LoadScene.Instance.currentSceneCfg.GetPosByIndex(i);
        }
    }

    private Vector3 GetBornPos(int posIndex) {
        Vector3 ret = Vector3.zero;
        if (posIndex != -1) {
            ret = bornPositions[posIndex];
        }
        else {
            // -1 picks one of the eight positions at random; the int Random.Range excludes Max.
            int itemIndex = UnityEngine.Random.Range(0, (int) BornPositionIndex.Max);
            ret = bornPositions[itemIndex];
        }
        return ret;
    }

    private DBC_MONSTER_CFG getMonsterConfig(int monsterID) {
        DBC.COMMON_DBC monsterDBC = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_MONSTER_CFG);
        DBC_MONSTER_CFG monsterCfg = monsterDBC.Search_Index_EQU<DBC_MONSTER_CFG>(monsterID);
        return monsterCfg;
    }

    /// <summary>
    /// Loads the prefab at the config's prefabPath, instantiates it under the scene root and gives
    /// it a hidden HP bar keyed by the instance id. It sets AttackTarget and MonsterId before Init,
    /// which looks up the config by that id, and activates the object only after Init.
    /// </summary>
    public Monster newNPC(int monsterID, Vector3 pos, AttackTargetType attackTargetType) {
        Object prefab = Resources.Load(getMonsterConfig(monsterID).prefabPath);
        GameObject kitty = Object.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        kitty.transform.parent = mSceneRoot.transform;
        Monster newNPC = kitty.GetComponent<Monster>();
        newNPC.UI_Hp = UIGoManager.Instance.NewUIHp(kitty.GetInstanceID());
        newNPC.UI_Hp.gameObject.SetActive(false);
        newNPC.AttackTarget = attackTargetType;
        newNPC.MonsterId = monsterID;
        newNPC.Init();
        kitty.SetActive(true);

        mAllNPC.Add(newNPC);

        return newNPC;
    }

    public void NewMonster(Vector3 pos, int enemyId) {
        // Monsters attack the tower when one exists, otherwise the player.
        AttackTargetType attackTargetType = AttackTargetType.TOWER;
        if (Tower.Instance == null) {
            attackTargetType = AttackTargetType.PLAYER;
        }
        newNPC(enemyId, pos, attackTargetType);
    }

    /// <summary>
    /// Returns the nearest living enemy strictly inside range, or null. Comparing squared distances
    /// avoids a square root.
    /// </summary>
    public Monster getNearestMonster(Monster npc, float range) {
        Monster closet = null;
        float closetDis = range * range;
        foreach (Monster c in mAllNPC) {
            if (!c.IsEnemy()) {
                continue;
            }
            if (c.IsDead()) {
                continue;
            }
            Vector3 dir = c.gameObject.transform.position - npc.gameObject.transform.position;
            float dis = dir.sqrMagnitude;
            if (dis < closetDis) {
                closet = c;
                closetDis = dis;
            }
        }

        return closet;
    }

    /// <summary>
    /// Uses the same filters as getNearestMonster but returns every match around a point.
    /// </summary>
    public List<Monster> getRangeMonster(Vector3 pos, float range) {
        List<Monster> ret = new List<Monster>();
        float closetDis = range * range;
        foreach (Monster c in mAllNPC) {
            if (!c.IsEnemy()) {
                continue;
            }
            if (c.IsDead()) {
                continue;
            }
            Vector3 dir = pos - c.gameObject.transform.position;
            float dis = dir.sqrMagnitude;
            if (dis < closetDis) {
                ret.Add(c);
            }
        }

        return ret;
    }

    /// <summary>
    /// Allied monsters count too; only dead ones are skipped.
    /// </summary>
    public List<Monster> getPuppets(Character owner) {
        List<Monster> ret = new List<Monster>();
        foreach (Monster monster in mAllNPC) {
            if (monster.IsDead()) {
                continue;
            }
            if (monster.PuppetOwner == owner) {
                ret.Add(monster);
            }
        }

        return ret;
    }

    public Monster getRandomMonster(Vector3 pos, float range) {
        List<Monster> monsterList = getRangeMonster(pos, range);
        if (monsterList.Count == 0) {
            return null;
        }
        int index = UnityEngine.Random.Range(0, monsterList.Count);
        return monsterList[index];
    }

    // 在以pos为顶点，半角为angle中寻找距离最近的target
    public Monster findMonsterForAttack(Vector3 pos, Vector3 dir, float angle) {
        List<Monster> ret = new List<Monster>();
        float cosAngle = Mathf.Cos(angle);

        Monster target = null;
        float minDis = 100000;

        foreach (Monster c in mAllNPC) {
            if (!c.IsEnemy()) {
                continue;
            }
            if (c.IsDead()) {
                continue;
            }
            Vector3 diff = c.gameObject.transform.position - pos;
            float dis = diff.sqrMagnitude;
            diff.Normalize();
            float tmp = Vector3.Dot(diff, dir);
            if (tmp < cosAngle) {
                continue;
            }

            if (dis < minDis) {
                target = c;
                minDis = dis;
            }
        }

        return target;
    }

    public void DestroyNPC(Monster npc) {
        mAllNPC.Remove(npc);
        Object.Destroy(npc.gameObject);
    }

    public void DestroyAllNPC() {
        // Monster.Destroy ends in DestroyNPC, which removes the monster from mAllNPC, so index 0
        // is always the next one.
        while (mAllNPC.Count > 0) {
            mAllNPC[0].Destroy();
        }
    }

    /// <summary>
    /// Returns the live list itself, not a copy.
    /// </summary>
    public List<Monster> getAllNpc() {
        return mAllNPC;
    }

    public void NotifyChangePlayer(Character origPlayer, Character newPlayer) {
        if (origPlayer == null) {
            return;
        }
        foreach (Monster monster in mAllNPC) {
            monster.OnPlayerChange(origPlayer, newPlayer);
        }
    }
}


public enum BornPositionIndex {
    TopLeft = 0,
    Top,
    TopRight,
    Right,
    DownRight,
    Down,
    DownLeft,
    Left,
    Max,
}
