// The game clock (TimeSystem) and the level camera (SceneCamera) in a level: the clock in pause and
// in bullet time, the bullet-time zoom, the shake of a hit. The camera's following and touch input
// are played by FightTests.CameraTouchInput, a hero's death through the camera by LevelTests.
using UnityEngine;
using Xunit;

public class ClockCameraTests
{
    static void InLevel()
    {
        Play.NewGame();
        Play.StartLevel("A_0_0_1");
    }

    [Fact]
    public void ClockStopsOnPauseAndHeroDeltaIgnoresBulletTime()
    {
        Fresh.Run(() =>
        {
            InLevel();
            GameHost.Command("UIRoot TogglePlayBulletTime");
            float start = TimeSystem.Instance.GetTimeNow();
            Engine.Frame();
            float slow = TimeSystem.Instance.GetDeltaTime();
            Assert.True(slow > 0);
            Assert.Equal(start + slow, TimeSystem.Instance.GetTimeNow(), 5);
            Assert.Equal(slow * BulletTimeSystem.InverBulletTimeScale, TimeSystem.Instance.GetDeltaTime(true), 5);

            // Paused in bullet time the engine's time still runs (timeScale stays), the game clock does not.
            GameHost.Command("UIRoot TogglePauseMenu");
            float paused = TimeSystem.Instance.GetTimeNow();
            GameHost.Command("wait 1");
            Assert.True(Time.deltaTime > 0);
            Assert.Equal(paused, TimeSystem.Instance.GetTimeNow());
        });
    }

    [Fact]
    public void ZoomConvergesInBulletTimeAndComesBackAfter()
    {
        Fresh.Run(() =>
        {
            InLevel();
            float before = SceneCamera.Instance.getZoom();
            GameHost.Command("UIRoot TogglePlayBulletTime");
            GameHost.Command("wait 1");
            Assert.Equal(0.2f, SceneCamera.Instance.getZoom(), 3);

            GameHost.Command("UIRoot TogglePlayBulletTime");
            Assert.True(SceneCamera.Instance.IsPlayingBulletTimeAnim());
            GameHost.Command("UIRoot TogglePlayBulletTime");    // refused while the camera returns
            Assert.False(BulletTimeSystem.Instance.IsPlaying);

            GameHost.Command("wait 1");
            Assert.False(SceneCamera.Instance.IsPlayingBulletTimeAnim());
            Assert.Equal(before, SceneCamera.Instance.getZoom(), 4);
        });
    }

    [Fact]
    public void HitShakesTheCameraUntilTheShakeTimeEnds()
    {
        Fresh.Run(() =>
        {
            InLevel();
            Player hero = PlayerManager.Instance.CurrentPlayer;
            Monster m = MonsterGenerator.Instance.getAllNpc()[0];
            Transform cam = Camera.main.transform;
            Vector3 still = cam.position - hero.transform.position;

            m.OnSkillEnter(PlayerManager.Instance.wSkillAttack01, hero);
            float largest = 0;
            for (int i = 0; i < 12; i++)    // 0.4 seconds, past the shake time of 0.3
            {
                Engine.Frame();
                largest = System.Math.Max(largest, (cam.position - hero.transform.position - still).magnitude);
            }
            Assert.True(largest > 0.01f);
            Assert.Equal(0f, (cam.position - hero.transform.position - still).magnitude, 4);
        });
    }
}
