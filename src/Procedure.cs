/*
 * The two concrete procedures. The menu loads the UI scene and announces the menu on Init, and on
 * GE_START_GAME it requests the main procedure, which takes over on the next TickActive. Each
 * frame the main procedure ticks time and events through the base class, then the level, camera,
 * players, monsters, combo and bullet-time systems.
 */
using System.Collections.Generic;

using UnityEngine;


public class GamePro_Main : GameProcedure
{
    public GamePro_Main()
    {}
    
    public override void Init()
    {
        base.Init();
        LogManager.LogWarning("GamePro_Main.");
        
    }

    public override void Tick()
    {
        base.Tick();
        LevelManager.Instance.Tick();
        SceneCamera.Instance.Tick();
        PlayerManager.Instance.Update();
        
        MonsterGenerator.Instance.Update();

        DoubleHitSystem.Instance.Tick();
        BulletTimeSystem.Instance.Tick();
    }

    public override void Release()
    {

    }

    ~GamePro_Main() { }

}

public class GamePro_Menu:GameProcedure
{
    public GamePro_Menu(){
        
        // Registered in the constructor, so the handler exists from InitStaticMemeber onward.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, EvStartGame);

    }

    ~GamePro_Menu() { }

    public void ChangeToMainGameProdure()
    {
        GameProcedure.SetActiveProc(GameProcedure.s_ProcMain);

    }

    public override void Init()
    {
        // An additive load keeps the current scene and adds the UI scene on top of it.
        Application.LoadLevelAdditive("UI");

        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_ENTER_MENU);
    }

    public override void Tick()
    {
        base.Tick();

    }

    public override void Release()
    {

    }

    
    public void EvStartGame(GAME_EVENT_ID eventId, List<string> vParam)
    {
        switch (eventId)
        {
            case GAME_EVENT_ID.GE_START_GAME:
                {
                    ChangeToMainGameProdure();

                }
                break;
            default:
                break;
        }
    }
}
