// The start and the menus (JOBS 1-6): boot to the title screen, new game, load game, level info,
// pre-level buffs, pause, help, info, Escape and the exit dialog, through the host's typed commands.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the title screen and the menus from GameHost.Boot or from Play.NewGame, using typed host
/// commands, and checks which UIGoManager objects are active. Two tests pass one temporary
/// PlayerPrefs file to two Fresh.Run calls. The second run then finds the first run's save, as a
/// restart of the program would.
/// </summary>
public class MenuTests
{
    static UIGoManager UI { get { return UIGoManager.Instance; } }

    [Fact]
    public void TitleScreenOffersNewGameWithoutSaveAndLoadGameWithOne()
    {
        // The same file goes to both runs: the first starts with no save, and its ClickStartGame
        // writes one.
        string prefs = Path.GetTempFileName();
        Fresh.Run(() =>
        {
            GameHost.Boot();
            Assert.True(UI.ShowInGameStart.activeSelf);
            Assert.True(UI.StartNewGameBtn.activeSelf);
            Assert.False(UI.loadGameBtn.activeSelf);
            // With no save, the load button does nothing: the main menu stays closed.
            GameHost.Command("UIRoot ClickLoadGame");
            Assert.False(UI.ShowInGameMenu.activeSelf);
            GameHost.Command("UIRoot ClickStartGame");
        }, prefs);
        Fresh.Run(() =>
        {
            GameHost.Boot();
            // On the second run the save exists, so the title screen swaps its buttons.
            Assert.True(UI.loadGameBtn.activeSelf);
            Assert.False(UI.StartNewGameBtn.activeSelf);
        }, prefs);
    }

    [Fact]
    public void NewGameGivesDefaultsEquippedWeaponsAndTheLevelList()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            GameBaseInfo infos = GameInfoManager.Instance.Infos;
            // The starting gold comes from the localization table's DefaultValue_Gold, parsed as
            // an int.
            Assert.Equal(int.Parse(Localization.instance.Get("DefaultValue_Gold")), infos.Gold);
            // A new game gives one weapon per hero, with ids 0, 1 and 2, each equipped on its
            // hero.
            Assert.Equal(3, GameInfoManager.Instance.Bags.allWeapons.Count);
            Assert.Equal(0, GameInfoManager.Instance.Bags.warriorWeapon.id);
            Assert.Equal(1, GameInfoManager.Instance.Bags.wizardWeapon.id);
            Assert.Equal(2, GameInfoManager.Instance.Bags.summonerWeapon.id);
            Assert.True(UI.ShowInGameMenu.activeSelf);
            Assert.False(UI.ShowInGameStart.activeSelf);
            Assert.NotNull(GameObject.Find("A_0_0_1"));
            Assert.NotNull(GameObject.Find("B_1_1_1"));
            Assert.True(GameInfoManager.Instance.CheckSaveExist());
        });
    }

    [Fact]
    public void LoadGameRestoresTheSaveAndBag()
    {
        string prefs = Path.GetTempFileName();
        Fresh.Run(() =>
        {
            Play.NewGame();
            GameHost.Command("UIRoot ShowShopMenu");
            GameHost.Command("goShopMenu BuyBloodBottle");
        }, prefs);
        Fresh.Run(() =>
        {
            GameHost.Boot();
            GameHost.Command("UIRoot ClickLoadGame");
            Assert.True(UI.ShowInGameMenu.activeSelf);
            // The second run sees the bottle bought in the first, so the purchase was saved and
            // loaded back.
            Assert.Equal(4, GameInfoManager.Instance.Infos.BloodBottle);
            Assert.Equal(3, GameInfoManager.Instance.Bags.allWeapons.Count);
            Assert.NotNull(GameObject.Find("A_0_0_1"));

            // A save whose summoner's weapon is not in the bag: the bag still shows every weapon.
            PlayerPrefs.SetString("sCurrentWeapon", "gone");
            GameHost.Command("UIRoot ClickLoadGame");
            GameHost.Command("UIRoot ShowBagManager");
            Assert.Equal(3, UI.BagWeaponGrid.gameObject.GetComponentsInChildren<UpdateWeaponInfo>().Length);
        }, prefs);
    }

    [Fact]
    public void LevelInfoShowsAnOpenLevelAndRefusesALockedOne()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            // A new save has B_1_1_1 locked, so the info window stays closed and the message box
            // explains why.
            GameHost.Command("UIRoot ShowLevelInfo B_1_1_1");
            Assert.False(UI.menuLevelInfos.activeSelf);
            Assert.Equal(Localization.instance.Get("Msg_AttackPreScene"), GameObject.Find("msgTxt").GetComponent<UILabel>().text);

            GameHost.Command("UIRoot ShowLevelInfo A_0_0_1");
            Assert.True(UI.menuLevelInfos.activeSelf);
            Assert.Equal(Localization.instance.Get("Level_Name_0"), UI.levelName.text);
            // With no attack buff bought yet, its level label shows the buy tag.
            Assert.Equal(Localization.instance.Get("Msg_BuffBuyTag"), UI.AtnBuffLevel.text);

            GameHost.Command("UIRoot LevelReturn2MainMenu");
            Assert.False(UI.menuLevelInfos.activeSelf);
            Assert.True(UI.ShowInGameMenu.activeSelf);
        });
    }

    [Fact]
    public void PickingBuffsFillsTwoSlotsAndAsksToBuyFirst()
    {
        Fresh.Run(() =>
        {
            Play.NewGame();
            GameHost.Command("UIRoot ShowLevelInfo A_0_0_1");
            GameHost.Command("UIRoot SelectBuffAtn");
            // Without buff levels the pick is refused with a message, and buff01 stays -1, its
            // empty value.
            Assert.Equal(Localization.instance.Get("Msg_BuffBuyBefore"), GameObject.Find("msgTxt").GetComponent<UILabel>().text);
            Assert.Equal(-1, GameInfoManager.Instance.buff01);

            GameBaseInfo infos = GameInfoManager.Instance.Infos;
            // Sets all three buff levels directly in Infos, so the picks below are accepted.
            infos.BuffATNLevel = infos.BuffDefLevel = infos.BuffINTLevel = 1;
            GameHost.Command("UIRoot SelectBuffAtn");
            GameHost.Command("UIRoot SelectBuffDef");
            GameHost.Command("UIRoot SelectBuffInt");
            Assert.Equal("PhysicsAttack", UI.SelectBuff01.spriteName);
            Assert.Equal("PhysicsDefence", UI.SelectBuff02.spriteName);
            // Only two slots exist: the third pick (Int) finds none free, so slot 2 keeps defence,
            // in the in-game icon too.
            Assert.Equal("PhysicsDefence", UI.InGameBuff02.spriteName);

            GameHost.Command("UIRoot SelectBuffAtn");
            // Picking a selected buff again clears its slot.
            Assert.Equal("SlotEmpty", UI.SelectBuff01.spriteName);
        });
    }

    [Fact]
    public void PauseHelpInfoEscapeAndTheExitDialog()
    {
        Fresh.Run(() =>
        {
            GameHost.Boot();
            // Escape on the title screen opens the exit dialog; inside a level, it opens the pause
            // menu.
            GameHost.Command("key Escape");
            Assert.True(UI.quitGame.activeSelf);
            GameHost.Command("UIRoot QuitGameNo");
            Assert.False(UI.quitGame.activeSelf);
            GameHost.Command("UIRoot ShowGameInfoMenu");
            Assert.True(UI.gameInfo.activeSelf);
            GameHost.Command("UIRoot CloseGameInfoMenu");
            Assert.False(UI.gameInfo.activeSelf);

            GameHost.Command("UIRoot ClickStartGame");
            Play.StartLevel("A_0_0_1");
            Assert.True(GameInfoManager.Instance.IsGameRuning());
            GameHost.Command("UIRoot TogglePauseMenu");
            Assert.True(UI.gamePauseMenu.activeSelf);
            Assert.False(GameInfoManager.Instance.IsGameRuning());
            GameHost.Command("UIRoot ShowHelp");
            Assert.True(UI.goHelp.activeSelf);
            // Opening help from the pause menu closes the pause menu, and closing help resumes the
            // game.
            Assert.False(UI.gamePauseMenu.activeSelf);
            GameHost.Command("UIRoot CloseHelpMenu");
            Assert.True(GameInfoManager.Instance.IsGameRuning());
            GameHost.Command("key Escape");
            Assert.True(UI.gamePauseMenu.activeSelf);

            GameHost.Command("UIRoot QuitGameYes");
            Assert.True(Application.isQuitRequested);
        });
    }
}
