/*
 * A static two-state procedure machine, menu and main game, plus shared references to the core
 * systems. InitStaticMemeber must run first: it creates both procedures and initializes the
 * database, level, game info, monster and bullet-time systems, and it sets the time and event
 * references that Tick uses. SetActiveProc only records a switch; the next TickActive releases the
 * old procedure, initializes the new one and then ticks it.
 */
using UnityEngine;

public class GameProcedure
{
    //本状态的状态机.
    static public GamePro_Menu      s_ProcMenu  = null;
    static public GamePro_Main      s_ProcMain  = null;

    static public GameProcedure     s_ActiveProcedure   = null;

    static public MainBehaviour mainBehaviour = null;

    static public TimeSystem        s_pTimeSystem = null;
    static public CEventSystem      s_pEventSystem  = null;
    static public DBSystem.CDataBaseSystem s_pDataBaseSystem  = null;
    static public LevelManager s_pLevelManager = null;
    

    /// <summary>
    /// When Prev equals Active, no switch is pending; TickActive uses the difference between them
    /// to detect one.
    /// </summary>
    static private GameProcedure    s_ProcActive    = null;
    static private GameProcedure    s_ProcPrev      = null;

    public GameProcedure()
    {

    }
    
    public static void InitStaticMemeber()
    {
        //初始化状态机实例
        s_ProcMenu = new GamePro_Menu();
        s_ProcMain = new GamePro_Main();

        s_pTimeSystem = TimeSystem.Instance;
        s_pEventSystem = CEventSystem.Instance;
        s_pDataBaseSystem     = DBSystem.CDataBaseSystem.Instance;
        s_pDataBaseSystem.Initial(DBStruct.s_dbToLoad, DBStruct.GetResources);
        s_pLevelManager = LevelManager.Instance;
        s_pLevelManager.Initial();
        GameInfoManager.Instance.Initial();
        MonsterGenerator.Instance.Initial();
        BulletTimeSystem.Instance.Reset();

        LogManager.EnableInfo();
    }

    public static void SetActiveProc(GameProcedure ToActive)
    {
        // A null target, or re-selecting the current procedure, is ignored, so no Release/Init
        // pair is triggered.
        if (ToActive == null || s_ProcActive == ToActive) { return; }

        s_ProcPrev      = s_ProcActive;
        s_ProcActive    = ToActive;
    }
    
    public static void TickActive()
    {
        if (s_ProcActive != s_ProcPrev)
        {
            if (s_ProcPrev != null)
            {
                s_ProcPrev.Release();
            }

            if (s_ProcActive != null)
            {
                s_ProcActive.Init();
            }

            // Marks the switch as done, so Init runs once per switch; after this, GetPreProcedure
            // returns the active procedure.
            s_ProcPrev = s_ProcActive;
        }

        if (s_ProcActive != null)
        {
            s_ProcActive.Tick();
        }
    }

    public static GameProcedure GetActiveProcedure()
    {
        return s_ProcActive;
    }

    public static GameProcedure GetPreProcedure()
    {
        return s_ProcPrev;
    }

    public static void ReleaseStaticMember()
    {
    }

    public virtual void Init()
    {
    }

    public virtual void Tick()
    {
        // Game time only advances while the game runs, so pausing freezes it while queued events
        // still dispatch.
        if (GameInfoManager.Instance.IsGameRuning())
        {
            s_pTimeSystem.Tick();
        }

        s_pEventSystem.Tick();
    }

    public virtual void Release()
    {
    }
}
