// The game clock (TimeSystem) and the level camera (SceneCamera). A hero's death through the camera
// is played in a level by LevelTests.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ClockCameraTests
{
    static Camera NewLevel()
    {
        Engine.Reset();
        DBSystem.CDataBaseSystem.Instance.Initial(DBStruct.s_dbToLoad, DBStruct.GetResources);
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        SceneCamera.Instance.InitCamera();
        return cam;
    }

    static DBC_CAMERA_CFG Cfg()
    {
        return DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_CAMERA_CFG).Search_Index_EQU<DBC_CAMERA_CFG>(0);
    }

    [Fact]
    public void ClockStopsOnPauseAndHeroDeltaIgnoresBulletTime()
    {
        Engine.Reset();
        GameProcedure.s_pTimeSystem = TimeSystem.Instance;
        GameProcedure.s_pEventSystem = CEventSystem.Instance;
        GameProcedure proc = new GameProcedure();
        GameInfoManager.Instance.ResumeGame();
        BulletTimeSystem.Instance.IsPlaying = true;
        Time.timeScale = BulletTimeSystem.BulletTimeScale;
        try
        {
            float start = TimeSystem.Instance.GetTimeNow();
            Engine.Frame();
            proc.Tick();
            float slow = TimeSystem.Instance.GetDeltaTime();
            Assert.True(slow > 0);
            Assert.Equal(start + slow, TimeSystem.Instance.GetTimeNow(), 5);
            Assert.Equal(slow * BulletTimeSystem.InverBulletTimeScale, TimeSystem.Instance.GetDeltaTime(true), 5);

            // Paused in bullet time the engine's time still runs (timeScale stays), the game clock does not.
            GameInfoManager.Instance.PauseGame();
            float paused = TimeSystem.Instance.GetTimeNow();
            Engine.Frame();
            proc.Tick();
            Assert.True(Time.deltaTime > 0);
            Assert.Equal(paused, TimeSystem.Instance.GetTimeNow());
        }
        finally
        {
            BulletTimeSystem.Instance.IsPlaying = false;
            Time.timeScale = 1f;
        }
    }

    [Fact]
    public void CameraFollowsMovedPointFromBehindAndAbove()
    {
        Camera cam = NewLevel();
        Vector3 p = new Vector3(1, 0, 2);
        SceneCamera.Instance.lookAt(ref p);
        SceneCamera.Instance.Tick();
        Vector3 first = cam.transform.position;
        DBC_CAMERA_CFG cfg = Cfg();
        float dist = cfg.minDis + (cfg.maxDis - cfg.minDis) * cfg.defaultZoom;
        Assert.Equal(dist, (first - p).magnitude, 3);
        Assert.True(first.y > p.y);
        Assert.Equal(1f, Vector3.Dot(cam.transform.forward, (p - first) / dist), 3);

        Vector3 moved = p + new Vector3(3, 0, -1);
        SceneCamera.Instance.lookAt(ref moved);
        SceneCamera.Instance.Tick();
        Assert.Equal(0f, (cam.transform.position - first - new Vector3(3, 0, -1)).magnitude, 3);
    }

    [Fact]
    public void ZoomConvergesInBulletTimeAndComesBackAfter()
    {
        NewLevel();
        float before = SceneCamera.Instance.getZoom();
        GameObject hero = new GameObject("hero");
        Player player = hero.AddComponent<Player>();
        player.Animator = hero.AddComponent<Animator>();
        PlayerManager.Instance.CurrentPlayer = player;
        BulletTimeSystem.Instance.TimeEnergy = 1000f;
        BulletTimeSystem.Instance.IsPlaying = true;
        SceneCamera.Instance.Set2BulletTimeCamera();
        for (int i = 0; i < 30; i++)
        {
            BulletTimeSystem.Instance.Tick();
        }
        Assert.Equal(0.2f, SceneCamera.Instance.getZoom(), 3);

        BulletTimeSystem.Instance.IsPlaying = false;
        PlayerManager.Instance.CurrentPlayer = null;
        Object.DestroyImmediate(hero);
        SceneCamera.Instance.ExitBulletTimeCamera();
        Assert.True(SceneCamera.Instance.IsPlayingBulletTimeAnim());
        BulletTimeSystem.Instance.Play();   // refused while the camera returns
        Assert.False(BulletTimeSystem.Instance.IsPlaying);

        for (int i = 0; i < 30 && SceneCamera.Instance.IsPlayingBulletTimeAnim(); i++)
        {
            Engine.Frame();
            SceneCamera.Instance.Tick();
        }
        Assert.False(SceneCamera.Instance.IsPlayingBulletTimeAnim());
        Assert.Equal(before, SceneCamera.Instance.getZoom(), 4);
    }

    [Fact]
    public void ShakeEndsAfterItsTime()
    {
        Camera cam = NewLevel();
        Vector3 p = Vector3.zero;
        SceneCamera.Instance.lookAt(ref p);
        SceneCamera.Instance.Tick();
        Vector3 still = cam.transform.position;

        SceneCamera.Instance.shake();
        float elapsed = 0, largest = 0;
        while (elapsed < Cfg().shakeTime + 0.1f)
        {
            Engine.Frame();
            elapsed += Time.deltaTime;
            SceneCamera.Instance.Tick();
            largest = System.Math.Max(largest, (cam.transform.position - still).magnitude);
        }
        Assert.True(largest > 0.01f);
        Assert.Equal(0f, (cam.transform.position - still).magnitude, 4);
    }
}
