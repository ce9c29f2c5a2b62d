// Playing a level as the host joins it: start and loading bar, waves and win, hero death and
// defeat, switching heroes, leaving a level, and the 5-minute trial. The test plays the engine's
// part: frames, and the trigger calls of a sword or a monster's skill reaching a character.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays levels with each test body run through Fresh.Run, so every singleton and the save start
/// new, and drives the game as a player would, with Play helpers and typed host commands such as
/// "UIRoot StartLevel" and "wait 7". Assertions sit between waits, so each one sees the state after
/// a known stretch of played time. The static helpers read the save back from PlayerPrefs and list
/// the current wave's monster ids. They also stand in for the engine by sending OnTriggerEnter or
/// calling OnSkillEnter until the target is dead. WinLevelA holds the whole winning run that the
/// win tests share.
/// </summary>
public class LevelTests
{
    static UIGoManager UI { get { return UIGoManager.Instance; } }

    static GameBaseInfo Saved()
    {
        // Reads the string last stored under SaveInfoKey, not the in-memory Infos, so an assertion
        // on it proves the game actually wrote its save.
        return GameInfoManager.Desrialize<GameBaseInfo>(null, PlayerPrefs.GetString(GameInfoManager.SaveInfoKey));
    }

    static int[] Wave()
    {
        // Ids come in getAllNpc order, and tests compare them to ordered arrays such as { 3, 2 },
        // so the spawn order is part of what is checked.
        return MonsterGenerator.Instance.getAllNpc().Select(m => m.MonsterId).ToArray();
    }

    // The player taps the warrior's attack; the engine reports his sword reaching each enemy until it dies.
    static void KillAll()
    {
        GameHost.Command("ShowInGameRuning Warrior_Attack");
        // Passing true also finds a weapon whose object is inactive; index 0 is the only weapon,
        // as the start test asserts with Assert.Single.
        Collider sword = PlayerManager.Instance.CurrentPlayer.gameObject.GetComponentsInChildren<Weapon>(true)[0].collider;
        // ToList takes a copy, so monsters that leave the generator's list as they die do not
        // disturb the loop.
        foreach (Monster m in MonsterGenerator.Instance.getAllNpc().ToList())
        {
            // The cap of 50 hits keeps a monster that will not die from hanging the test; it stays
            // alive and the next wave assertion fails instead.
            for (int i = 0; i < 50 && !m.IsDead(); i++) m.gameObject.SendMessage("OnTriggerEnter", sword);
        }
    }

    // The first monster's skill reaches the current hero until the hero falls.
    static void KillHero()
    {
        Monster m = MonsterGenerator.Instance.getAllNpc()[0];
        // Looks up the monster's skill1 id in the skill table, so the hero takes the same hit the
        // monster's first skill would deal.
        DBC_SKILL_CFG skill = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG).Search_Index_EQU<DBC_SKILL_CFG>(m.MonsterConfig.skill1);
        Player hero = PlayerManager.Instance.CurrentPlayer;
        // Capped at 500 hits for the same reason as in KillAll; the assertion then reports a hero
        // who outlived the cap.
        for (int i = 0; i < 500 && !hero.IsDead(); i++) hero.OnSkillEnter(skill, m);
        Assert.True(hero.IsDead());
    }

    // Clears the three waves of A_0_0_1, answering the first-time tips as a player would, and waits for the win.
    static void WinLevelA(float pause)
    {
        Play.StartLevel("A_0_0_1");
        // The pause is added to the time before the first wave is cleared, so WinLevelA(5) ends
        // with a cost time about five seconds longer than WinLevelA(0).
        GameHost.Command("wait " + pause);
        KillAll();
        // Seven seconds let the next wave come; the ids { 3, 2 } and then { 1, 1 } are the level's
        // second and third waves.
        GameHost.Command("wait 7");
        Assert.Equal(new[] { 3, 2 }, Wave());
        KillAll();
        // This tip comes only while the save has not yet shown it, so a second win in the same
        // save skips the branch.
        if (UI.goHelpChangeHero.activeSelf)
        {
            Assert.False(GameInfoManager.Instance.IsGameRuning());
            // Three presses go round the three heroes and leave the warrior current again, as the
            // next KillAll's warrior attack needs.
            for (int i = 0; i < 3; i++) GameHost.Command("ShowInGameRuning ChangeRole");
        }
        GameHost.Command("wait 7");
        Assert.Equal(new[] { 1, 1 }, Wave());
        KillAll();
        if (UI.goHelpBulletTime.activeSelf)
        {
            // The first toggle turns bullet time on and the second turns it off, so the last
            // wave's timing is not slowed.
            GameHost.Command("UIRoot TogglePlayBulletTime");
            GameHost.Command("UIRoot TogglePlayBulletTime");
        }
        Assert.True(GameInfoManager.Instance.IsGameRuning());
        GameHost.Command("wait 11");    // the last wave's bodies go, the level ends, a dropped box flies to the hero
    }

    [Fact]
    public void StartLevelLoadsSceneThenSpawnsHeroWithBuffsAndFirstWave()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            GameHost.Command("UIRoot ShowBuffInfo");
            GameHost.Command("goRoleMenu BuffAtnUp");
            GameHost.Command("goRoleMenu BuffDefUp");
            GameHost.Command("UIRoot RoleReturn2Main");
            GameHost.Command("UIRoot ShowLevelInfo A_0_0_1");
            GameHost.Command("UIRoot SelectBuffAtn");
            GameHost.Command("UIRoot SelectBuffDef");
            GameHost.Command("UIRoot StartLevel");
            GameHost.Command("wait 4");

            // "wait 4" stops partway through loading, so the bar, the tip and the running figure
            // are checked while loading is still going on.
            UISlider bar = LoadScene.Instance.loadProgress;
            Assert.True(bar.gameObject.activeSelf);
            Assert.InRange(bar.sliderValue, 0.7f, 0.9f);
            string tip = bar.gameObject.GetComponentInChildren<UILabel>().text;
            int tips = Convert.ToInt32(Localization.instance.Get("Tips_Count"));
            // Tip keys are numbered with two digits, so with Tips_Count 12 the candidates run from
            // "Tips_00" to "Tips_11".
            Assert.Contains(tip, Enumerable.Range(0, tips).Select(i => Localization.instance.Get("Tips_" + i.ToString("D2"))));
            // Single also asserts that exactly one Animator is active under UIRoot: the loading
            // runner.
            Animator runner = GameObject.Find("UIRoot").GetComponentsInChildren<Animator>(false).Single();
            Assert.True(runner.GetBool("Run"));
            Assert.True(runner.transform.localPosition.x > 0);
            Assert.Empty(MonsterGenerator.Instance.getAllNpc());

            GameHost.Command("wait 1.5");
            Assert.False(bar.gameObject.activeSelf);
            // Compared with == rather than Assert.Null, so the engine's equality reports the
            // destroyed runner as null.
            Assert.True(runner == null);
            Assert.IsType<GamePro_Main>(GameProcedure.GetActiveProcedure());
            Assert.NotNull(GameObject.Find("Scene"));
            Assert.Equal("Current Level: 0", UI.runLevelName.GetComponentInChildren<UILabel>().text);
            Player hero = PlayerManager.Instance.CurrentPlayer;
            Assert.Equal(PlayerType.WARRIOR, PlayerManager.Instance.CurrentPlayerType);
            Assert.Equal(new Vector3(0, 0, -4), hero.transform.position);
            Assert.Same(GameInfoManager.Instance.Bags.warriorWeapon, hero.CurrentWeapon);
            Assert.Single(hero.gameObject.GetComponentsInChildren<Weapon>(true));
            // globalBuffs is private, so it is read by reflection; its ids follow the order in
            // which the buffs were selected: attack first, then defence.
            List<Buff> buffs = (List<Buff>)typeof(PlayerManager).GetField("globalBuffs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PlayerManager.Instance);
            Assert.Equal(new[] { 11, 15 }, buffs.Select(b => b.BuffCfg.id));    // attack level 1, defence
            Assert.Equal(new[] { 0, 0 }, Wave());
            // Each first-wave monster spawns between 1.4 and 1.6 units from (0, 0, 10).
            Assert.All(MonsterGenerator.Instance.getAllNpc(), m => Assert.InRange((m.transform.position - new Vector3(0, 0, 10)).magnitude, 1.4f, 1.6f));

            // The first-time help pauses the game until it is closed.
            Assert.True(UI.goHelp.activeSelf);
            Assert.False(GameInfoManager.Instance.IsGameRuning());
            GameHost.Command("UIRoot CloseHelpMenu");
            Assert.True(GameInfoManager.Instance.IsGameRuning());
        });
    }

    [Fact]
    public void WavesFollowTheTableThenWinRecordsUnlocksAndSaves()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            WinLevelA(0);

            RatingSystem rating = RatingSystem.Instance;
            Assert.True(UI.gameWinMenu.activeSelf);
            UpdateRatingStarWin win = UI.gameWinMenu.GetComponent<UpdateRatingStarWin>();
            // The window shows the cost time with two decimals, so the check formats it the same
            // way, with "F2".
            Assert.Contains(rating.GetCostTime().ToString("F2"), win.timeStar.text);
            Assert.EndsWith("[FF0000]" + rating.LevelStar, win.ResultStar.text);
            Assert.Equal(rating.TimeStar + rating.DoubleHitStar + rating.BeHitDamageStar, rating.LevelStar);
            Assert.True(win.newRecord.gameObject.activeSelf);
            GameBaseInfo saved = Saved();
            // levelsEnable[1] becoming 1 is the unlock of the next level; the records of A_0_0_1
            // are kept at index 0.
            Assert.Equal(1, saved.levelsEnable[1]);
            Assert.Equal(rating.LevelStar, saved.recordStar[0]);
            Assert.Equal(rating.costTime, saved.recordCostTime[0]);

            GameHost.Command("UIRoot ClickWinBtn");
            Assert.False(UI.gameWinMenu.activeSelf);
            Assert.True(UI.ShowInGameMenu.activeSelf);
            Assert.False(UI.ShowInGameRuning.activeSelf);
            Assert.Null(GameObject.Find("Scene"));
            // B_1_1_1 is refused on a new save (see MenuTests), so its info opening here proves
            // that the unlock took effect.
            GameHost.Command("UIRoot ShowLevelInfo B_1_1_1");
            Assert.True(UI.menuLevelInfos.activeSelf);
        });
    }

    // The win window fills its figures each time it is shown, not only the first time.
    [Fact]
    public void SecondWinShowsItsOwnFigures()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            WinLevelA(0);
            UpdateRatingStarWin win = UI.gameWinMenu.GetComponent<UpdateRatingStarWin>();
            string first = win.timeStar.text;
            GameHost.Command("UIRoot ClickWinBtn");
            // A five-second pause makes the cost time differ from the first win, so an unchanged
            // label would fail the NotEqual.
            WinLevelA(5);
            Assert.NotEqual(first, win.timeStar.text);
            Assert.Contains(RatingSystem.Instance.GetCostTime().ToString("F2"), win.timeStar.text);
            Assert.False(win.newRecord.gameObject.activeSelf);    // the same stars again are no new record
        });
    }

    // A box left lying in a level that was left is not waited for at the next win.
    [Fact]
    public void WinAfterALevelLeftWithABox()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            DBC_MONSTER_CFG cfg = MonsterGenerator.Instance.getAllNpc()[0].MonsterConfig;
            float chance = cfg.weaponProbability;
            // A chance of 1 makes the kills drop a box; the old value is put back right after, so
            // the later run in WinLevelA plays with the table's chance.
            cfg.weaponProbability = 1;
            KillAll();
            cfg.weaponProbability = chance;
            GameHost.Command("wait 0.1");
            Assert.NotNull(GameObject.Find("Baoxiang001(Clone)"));
            GameHost.Command("UIRoot TogglePauseMenu");
            // The level is left while the box still lies there, which is the situation this test
            // covers.
            GameHost.Command("UIRoot ExitLevel");

            WinLevelA(0);
            Assert.True(UI.gameWinMenu.activeSelf);
        });
    }

    [Fact]
    public void HeroDeathHandsOverThenLastDeathFailsTheLevel()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            Player warrior = PlayerManager.Instance.CurrentPlayer;
            KillHero();
            // The handover to the next hero takes effect only after a frame, hence the short wait
            // before any check.
            GameHost.Command("wait 0.1");
            // The engine's equality makes the destroyed warrior compare equal to null.
            Assert.True(warrior == null);
            Assert.Equal(PlayerType.WIZARD, PlayerManager.Instance.CurrentPlayerType);
            Assert.Same(GameInfoManager.Instance.Bags.wizardWeapon, PlayerManager.Instance.CurrentPlayer.CurrentWeapon);
            Assert.True(UI.Only4Wizard[0].activeSelf);
            Assert.False(UI.Only4Warrior[0].activeSelf);

            KillHero();
            Assert.Equal(PlayerType.SUMMONER, PlayerManager.Instance.CurrentPlayerType);
            GameHost.Command("wait 0.1");
            KillHero();
            GameHost.Command("wait 0.1");
            Assert.True(UI.gameFailedMenu.activeSelf);
            Assert.False(GameInfoManager.Instance.IsGameRuning());

            GameHost.Command("UIRoot ClickFailedBtn");
            Assert.False(UI.gameFailedMenu.activeSelf);
            Assert.True(UI.ShowInGameMenu.activeSelf);
            Assert.Null(GameObject.Find("Scene"));
            // A failed level unlocks nothing: levelsEnable[1] stays 0 in the save.
            Assert.Equal(0, Saved().levelsEnable[1]);
            Play.StartLevel("A_0_0_1");    // the heroes come back whole
            Assert.Equal(PlayerType.WARRIOR, PlayerManager.Instance.CurrentPlayerType);
            Assert.Equal(PlayerManager.Instance.CurrentPlayer.MaxHp, PlayerManager.Instance.CurrentPlayer.Attribute.CurrentHP);
        });
    }

    [Fact]
    public void ChangeRoleTakesNextLivingHeroWithItsButtonsAndHeads()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            UI_UpdateInGameMenu menu = UI.ShowInGameRuning.GetComponent<UI_UpdateInGameMenu>();
            Vector3 at = PlayerManager.Instance.CurrentPlayer.transform.position;
            GameHost.Command("ShowInGameRuning ChangeRole");
            Assert.Equal(PlayerType.WIZARD, PlayerManager.Instance.CurrentPlayerType);
            // Switching keeps the spot where the hero stood.
            Assert.Equal(at, PlayerManager.Instance.CurrentPlayer.transform.position);
            Assert.True(UI.Only4Wizard[0].activeSelf);
            Assert.False(UI.Only4Warrior[0].activeSelf);
            Assert.Equal("Head_Wi", menu.firstIcon.spriteName);

            // The swap order runs warrior, wizard, summoner; with the wizard dead, the next two
            // presses go summoner to warrior, then back to summoner.
            KillHero();    // the summoner takes over; the dead wizard is skipped from now on
            GameHost.Command("ShowInGameRuning ChangeRole");
            Assert.Equal(PlayerType.WARRIOR, PlayerManager.Instance.CurrentPlayerType);
            Assert.Equal("Head_W", menu.firstIcon.spriteName);
            GameHost.Command("ShowInGameRuning ChangeRole");
            Assert.Equal(PlayerType.SUMMONER, PlayerManager.Instance.CurrentPlayerType);
            Assert.True(UI.Only4Summoner[0].activeSelf);
            Assert.Equal("Head_S", menu.firstIcon.spriteName);
        });
    }

    [Fact]
    public void ExitLevelClearsItSavesAndTheHelpComesOncePerSave()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            GameHost.Command("UIRoot TogglePauseMenu");
            Assert.True(UI.gamePauseMenu.activeSelf);
            Assert.False(GameInfoManager.Instance.IsGameRuning());

            GameHost.Command("UIRoot ExitLevel");
            Assert.False(UI.gamePauseMenu.activeSelf);
            Assert.False(UI.ShowInGameRuning.activeSelf);
            Assert.True(UI.ShowInGameMenu.activeSelf);
            Assert.Null(GameObject.Find("Scene"));
            Assert.Null(GameObject.Find("Warrior(Clone)"));
            Assert.Empty(MonsterGenerator.Instance.getAllNpc());
            // Leaving the level saves the flag that the first-time help was shown, which is why
            // the help does not come on the next start.
            Assert.True(Saved().AlreadyShowTips[0]);

            GameHost.Command("UIRoot ShowLevelInfo A_0_0_1");
            GameHost.Command("UIRoot StartLevel");
            // Six seconds cover the loading, which the start test shows ends within 5.5 seconds.
            GameHost.Command("wait 6");
            Assert.False(UI.goHelp.activeSelf);
            Assert.True(GameInfoManager.Instance.IsGameRuning());
            Assert.Equal(new[] { 0, 0 }, Wave());
        });
    }

    [Fact]
    public void TrialLocksAfterFiveMinutesAndUnpaidBillingKeepsItLocked()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            Play.StartLevel("A_0_0_1");
            FieldInfo start = typeof(PayAiYouXi).GetField("startTime", BindingFlags.NonPublic | BindingFlags.Instance);
            // startTime is private and set by reflection; 4.9 minutes back is just under the
            // five-minute limit, so the lock must not show yet.
            start.SetValue(PayAiYouXi.Instance, DateTime.Now.AddMinutes(-4.9));
            GameHost.Command("wait 1");
            Assert.False(UI.payForUnlockGame.activeSelf);

            start.SetValue(PayAiYouXi.Instance, DateTime.Now.AddMinutes(-5.1));    // five minutes pass
            GameHost.Command("wait 0.1");
            Assert.True(UI.payForUnlockGame.activeSelf);
            Assert.False(GameInfoManager.Instance.IsGameRuning());

            GameHost.Command("UIRoot PayForUnLockGame");    // billing answers unpaid
            // Sends the Start message again by hand; the lock has to hold through it and through
            // pausing and resuming.
            GameHost.Command("UIRoot Start");               // the engine's own messages are not the player's
            GameHost.Command("UIRoot TogglePauseMenu");
            GameHost.Command("UIRoot TogglePauseMenu");     // resuming by hand does not outlast the next frame
            GameHost.Command("wait 1");
            Assert.True(UI.payForUnlockGame.activeSelf);
            Assert.False(GameInfoManager.Instance.IsGameRuning());
            // An unpaid answer must not store Pay5Min as 1.
            Assert.NotEqual(1, PlayerPrefs.GetInt("Pay5Min"));

            // Only the billing callback, played here, unlocks.
            GameObject.Find("UIRoot").SendMessage("PayAiYouXiSuccess", "1");
            GameHost.Command("wait 1");
            Assert.False(UI.payForUnlockGame.activeSelf);
            Assert.True(GameInfoManager.Instance.IsGameRuning());
        });
    }
}
