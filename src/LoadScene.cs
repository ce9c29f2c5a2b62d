/*
 * Drives level loading and unloading through CEventSystem events. GE_LOAD_SCENE carries level
 * index, difficulty and id; the handler looks up the scene config, starts LoadLevelAsync in a
 * coroutine, and shows a progress bar with a running monster and a random tip. Update then
 * advances the bar over a fixed five seconds and preloads one prefab per frame. When the async
 * load is done and the five seconds are spent, StopLoading hides the screen, initialises the
 * camera, pushes GE_START_GAME and GE_START_LEVEL and resumes the game. GE_EXIT_LEVEL destroys the
 * object named "Scene" and unloads unused assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadScene : MonoBehaviour {
    
    public static LoadScene Instance;

    /// <summary>
    /// Non-null only between StartLoading and StopLoading; Update does nothing while it is null.
    /// </summary>
    AsyncOperation async;                   // 当前执行场景异步加载任务

    float progress = 0.0f;                    // 加载进度
    public int levelId;						// 当前关卡的ID
    public int levelIndex;					// 当前关卡的Index，从1开始。
    public int levelHard = 0;						// 当前关卡的难度

	public UISlider loadProgress;			// 加载进度条
	public DBC_SCENE_CONFIG currentSceneCfg;	// 当前场景的配置

	private bool isSceneLoad = false;		// 当前场景是否已经加载完毕，如果加载完毕后加载的图片将消失不见。
    private bool alreadyFinishPreload;
    private float startTime;                // 读条的起始时间
    /// <summary>
    /// Counts down from 5 each frame; the bar value and the monster's x are both derived from it.
    /// </summary>
    private float readingTime = 5.0f;       // 读条的时间
    private DBC.COMMON_DBC allPreload;
    /// <summary>
    /// This and alreadyFinishPreload are not reset here, so the preload pass runs during the first
    /// loading of this component.
    /// </summary>
    private int loadCount = 0;              // 当前预加载的总数

	private GameObject monster = null;		
    Animator animator;

    void Awake()
    {
        LoadScene.Instance = this;
    }
	
	// Use this for initialization
	void Start () {
        isSceneLoad = false;
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_LOAD_SCENE, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_EXIT_LEVEL, HandlerEvents);
	}

    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_LOAD_SCENE)
        {
            // Parameters are strings in the order index, difficulty, id; Convert.ToInt32 throws on
            // text that is not an integer.
            levelIndex = System.Convert.ToInt32(vParam[0]);
            levelHard = System.Convert.ToInt32(vParam[1]);
            levelId = System.Convert.ToInt32(vParam[2]);
            DBC.COMMON_DBC commonDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SCENE_CONFIG);
            currentSceneCfg = commonDBC.Search_Index_EQU<DBC_SCENE_CONFIG>(levelIndex);
            if (currentSceneCfg == null)
            {
                // An index with no scene config returns here, and no loading screen appears.
                return;
            }
            StartLoading();
        }
        else if(gameEventId == GAME_EVENT_ID.GE_EXIT_LEVEL)
        {
            GameObject sceneRoot = GameObject.Find("Scene");
            if(sceneRoot != null)
            {
                GameObject.Destroy(sceneRoot);
            }
            // 当前关卡对象移除
            Resources.UnloadUnusedAssets();
            DoubleHitSystem.Instance.Clear();
        }
    }

	// 开始读条
	void StartLoading() {
        // StartCoroutine runs loadScene up to its first yield at once, so async is already set
        // when this call returns.
        StartCoroutine(loadScene());
		// 开始显示加载图
		loadProgress.gameObject.SetActive (true);
		
		ShowLoadingMonster (loadProgress.transform);
        ShowGameTips();

        startTime = Time.realtimeSinceStartup;
        // Reset on every load, so each loading screen lasts at least five seconds.
        readingTime = 5.0f;
        // SolidColor makes the UI camera paint its own background while loading; StopLoading sets
        // it back to Depth.
        UIGoManager.Instance.UI2DCamera.clearFlags = CameraClearFlags.SolidColor;

        AdMobPlugin.ShowBannerView();
	}

    void ShowGameTips()
    {
        UILabel loadtips = loadProgress.gameObject.GetComponentInChildren<UILabel>();
        if (loadtips != null)
        {
            int tipsCount = System.Convert.ToInt32(Localization.instance.Get("Tips_Count"));
            int randTip = Random.Range(0, tipsCount);
            // D2 pads the index to two digits, e.g. 7 gives "Tips_07"; the int Random.Range
            // excludes tipsCount.
            string key = "Tips_" + randTip.ToString("D2");
            loadtips.text = Localization.instance.Get(key);
        }
    }

	// 异步加载场景
	IEnumerator loadScene()
	{
        if (currentSceneCfg == null)
        {
            yield return null;
        }

        async = Application.LoadLevelAsync(currentSceneCfg.sceneLoadName);

        yield return async;
	}

	// 读条结束
	void StopLoading()
	{
		loadProgress.gameObject.SetActive(false);
		
		async = null;
        isSceneLoad = true;

        HideLoadingMonster();
        UIGoManager.Instance.UI2DCamera.clearFlags = CameraClearFlags.Depth;
        SceneCamera.Instance.InitCamera();
        // 推送当前关卡已经加载完毕
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_GAME, levelIndex);
        // GE_START_LEVEL carries index and difficulty; UIGoManager shows the joystick when it
        // arrives.
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_START_LEVEL, levelIndex.ToString(), levelHard.ToString());
        GameInfoManager.Instance.ResumeGame();

        AdMobPlugin.HideBannerView();
	}
	
	// Update is called once per frame
	void Update () {
        if (async == null)
            return;

        // Loading continues while either condition holds, so even a fast load shows the full five
        // seconds.
        if (async.isDone == false || readingTime > 0.0f)
        {
            UpdateProgress();
        }
        else
        {			
            StopLoading();
        }
	}

	// 更新读条进度
	void UpdateProgress()
	{
        readingTime -= Time.deltaTime;

        if (monster != null)
        {
            if (animator != null)
            {
                animator.ForceStateNormalizedTime(Time.realtimeSinceStartup);
            }
            Vector3 pos = monster.transform.localPosition;
            // readingTime 5 gives x = -250, 2.5 gives 0 and 0 gives 250, starting from the
            // position set in ShowLoadingMonster.
            pos.x = 500 * (1.0f - readingTime / 5.0f) - 250.0f;
            monster.transform.localPosition = pos;
        }

        if (!alreadyFinishPreload)
        {
            if (allPreload == null)
            {
                allPreload = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_PRELOAD);
            }
            if (loadCount == allPreload.Dicts.Count)
            {
                alreadyFinishPreload = true;
            }
            else
            {
                DBC_PRELOAD curPreload = allPreload.Search_Index_EQU<DBC_PRELOAD>(loadCount);
                if (curPreload != null && !string.IsNullOrEmpty(curPreload.loadPath))
                {
                    Object temp = Resources.Load(curPreload.loadPath);
                    // Instantiating far away and destroying at once loads the prefab's assets
                    // during the loading screen. Entries with no path only advance the index.
                    GameObject tempObj = Instantiate(temp, new Vector3(-10000, -10000, -10000), Quaternion.identity) as GameObject;
                    Destroy(tempObj);
                }
                loadCount++;
            }
        }

        // The same fraction as the monster's position, e.g. 4 seconds left gives 0.2.
        float progress = 1.0f - readingTime / 5.0f;

		loadProgress.sliderValue = progress;

	}

    // 读条时显示预制怪物
    void ShowLoadingMonster(Transform trans)
    {
        DBC.COMMON_DBC monsterCfg = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_MONSTER_CFG);
        // A missing entry, or a prefab that fails to load, falls back to entry 0.
        int randomCfg = Random.Range(0, monsterCfg.Dicts.Count);
        DBC_MONSTER_CFG cfgMonster = monsterCfg.Search_Index_EQU<DBC_MONSTER_CFG>(randomCfg);
        if (cfgMonster == null)
        {
            cfgMonster = monsterCfg.Search_Index_EQU<DBC_MONSTER_CFG>(0);
        }

        Object temp = Resources.Load(cfgMonster.prefabPath);
        if (temp == null)
        {
            cfgMonster = monsterCfg.Search_Index_EQU<DBC_MONSTER_CFG>(0);
            temp = Resources.Load(cfgMonster.prefabPath);
        }
        monster = Instantiate(temp, trans.position, Quaternion.identity) as GameObject;
        Transform[] monsterParts = monster.GetComponentsInChildren<Transform>();
        foreach (Transform part in monsterParts)
        {	
            part.gameObject.layer = LayerManager.UILayer;	// 让怪物只被第二个摄像机照到
        }
        monster.transform.parent = trans.parent;
        monster.transform.localPosition = new Vector3(-250.0f, 110.0f, 0.0f);
        monster.transform.Rotate(Vector3.up, 90);

        // 调整读条界面的怪物大小
        CapsuleCollider capsule = monster.GetComponent<CapsuleCollider>();
        if (capsule != null)
        {
            // Uses the larger of the capsule's height and diameter: height 4 and radius 0.5 give 2
            // / 4 * 60 = 30.
            float ratio = capsule.height > capsule.radius * 2 ? capsule.height : capsule.radius * 2;
            ratio = 2 / ratio * 60;
            monster.transform.localScale = new Vector3(ratio, ratio, ratio);
        }
        // 清除怪物寻路组件
        NavMeshAgent nav = monster.GetComponent<NavMeshAgent>();
        if (nav != null)
        {
            Destroy(nav);
        }
        // 初始化后移除怪物逻辑组件
        Monster m = monster.GetComponent<Monster>();
        if (m != null)
        {
            // Init runs before the Monster component is destroyed. The NavMeshAgent, Monster and
            // Rigidbody are removed, so the copy only plays its Run animation.
            m.Init();
            Destroy(m);
        }

        // 去掉刚体组件
        Rigidbody rig = monster.GetComponent<Rigidbody>();
        if (rig != null)
        {
            Destroy(rig);
        }
        animator = monster.GetComponent<Animator>();
        if (animator != null)
        {
            animator.SetBool("Run", true);
        }

        monster.AddComponent<AudioListener>();
    }

    void HideLoadingMonster()
    {
        // Unity's null comparison treats the destroyed monster as null, so UpdateProgress skips it
        // on later loads.
        animator = null;
        Destroy(monster);
    }
}
