/*
 * Drives the game's menu screens by reacting to events from the shared event system and switching
 * UI objects held by the UI object manager singleton. Start registers one handler, HandlerEvents,
 * for a set of event IDs and shows the start menu. HandlerEvents then routes each event to the
 * menu methods below. A level counts as won only when the finish event has arrived and the
 * live-box counter, which box events raise and lower, is back at zero. closeLastWinCmd holds the
 * name of a method that the Escape event calls through SendMessage to close the current
 * sub-window. The bag screen keeps a static map from weapon guid to list item, plus the selected
 * guid, and these drive selling, equipping, strengthening and the rotating preview model.
 */
using System.Collections.Generic;
using UnityEngine;
using DBC;
using DBSystem;

public class UIMessageListener : MonoBehaviour
{
    /// <summary>
    /// Name of a method on this GameObject that the Escape event calls through SendMessage to close
    /// the sub-window now open. Empty means there is nothing to close. ShowLevelInfo, ShowShopMenu,
    /// the role-info methods and ShowBagManager set it. DealEscapeEvents and StartLevel clear it.
    /// </summary>
    string closeLastWinCmd = string.Empty;
    /// <summary>
    /// Boxes alive in the current level: GE_NEW_BOX adds one, GE_DESTROY_BOX takes one away, and
    /// GE_START_LEVEL resets it to 0.
    /// </summary>
    int allBox;
    /// <summary>
    /// Set by GE_FINISH_LEVEL and cleared by GE_START_LEVEL. The win menu needs this flag and a
    /// zero box count together.
    /// </summary>
    bool isGameFinish;
    /// <summary>
    /// Y rotation of the preview model in degrees, advanced by FixedUpdate.
    /// </summary>
    float rotationY;
    /// <summary>
    /// Makes FirstInitialLevelList build the level entries only once for this component, even if
    /// start or load is clicked again.
    /// </summary>
    bool alreadyInitialLevelList;


    /// <summary>
    /// levelId, levelIndex and levelHard are parsed from a level entry's object name by
    /// ShowLevelInfo. levelId is checked with GetLevelEnable and used to look up the level table.
    /// The other two are passed to StartLevelByParms.
    /// </summary>
    int levelId;
    int levelIndex;
    int levelHard;

    /// <summary>
    /// Fetched from the strength window the first time ShowWeaponStrengthWin runs, then reused.
    /// </summary>
    UpdateEquipStrength updateStrength;
    /// <summary>
    /// List-item component of the weapon last chosen in SelectWeapon. It is handed to the strength
    /// window and read by ShowWeaponModel.
    /// </summary>
    UpdateWeaponInfo currUpdateWeaponScript;

    /// <summary>
    /// Preview model shown in the bag. FixedUpdate spins it only while this is non-null.
    /// </summary>
    Player currentPlayer;
    void Start()
    {
        // Each event ID this class handles has to be registered here. An ID that is not registered
        // never reaches the switch in HandlerEvents, even if it has a case there.
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_GAME_INITIAL, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_GAME, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_LEVEL, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_FINISH_LEVEL, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_GAME_OVER, HandlerEvents);

        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_CHANGE_PLAYER, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_NEW_BOX, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_DESTROY_BOX, HandlerEvents);

        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.Escape, HandlerEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.ShowExitWin, HandlerEvents);


        // Shows the start menu at startup. ShowGameStartMenu picks the load or new-game button
        // depending on whether a save exists.
        ShowGameStartMenu(true);
    }

    void FixedUpdate()
    {
        // Spins the preview one degree per physics step and wraps at 360: from 359 the increment
        // gives 360, which resets to 0. The turn speed therefore follows the fixed timestep.
        if (currentPlayer != null)
        {
            rotationY++;
            if (rotationY >= 360)
            {
                rotationY = 0;
            }
            currentPlayer.transform.eulerAngles = new Vector3(0, rotationY, 0);
        }
    }

    /// <summary>
    /// Central dispatcher for every registered event. vParam carries the event's arguments as
    /// strings. The count checks below guard the numeric parsing, and Convert.ToInt32 throws on
    /// text that is not numeric.
    /// </summary>
    public void HandlerEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        switch (gameEventId)
        {
            case GAME_EVENT_ID.GE_FINISH_LEVEL:
                isGameFinish = true;
                // If every box is already gone when the finish event arrives, the win menu opens
                // at once. Otherwise the GE_DESTROY_BOX case opens it when the last box goes.
                if (allBox == 0) ShowWinMenu();
                break;
            case GAME_EVENT_ID.GE_GAME_INITIAL:
                // Pushed by ClickStartGame. Clearing the weapon items lets the bag rebuild from
                // the fresh save data.
                ClearAllWeaponGo();
                break;
            case GAME_EVENT_ID.GE_GAME_OVER:
                ShowFailedMenu();
                break;
            case GAME_EVENT_ID.GE_START_GAME:
                ToggleGameRunningMenu(true);
                LogManager.LogWarning("Play Game.");
                break;
            case GAME_EVENT_ID.GE_START_LEVEL:
                // Only the two-argument form switches the camera and shows the level label, using
                // the first argument as the shown number. The flag and box count below reset in
                // every case.
                if (vParam.Count == 2)
                {
                    // With the Depth clear flag the UI camera clears only the depth buffer, so it
                    // draws over the scene rendered by other cameras instead of over its own
                    // background.
                    UIGoManager.Instance.UI2DCamera.clearFlags = CameraClearFlags.Depth;
                    int pLevel = System.Convert.ToInt32(vParam[0]);
                    ShowLevelName(pLevel);
                }
                isGameFinish = false;
                allBox = 0;
                break;
            case GAME_EVENT_ID.GE_CHANGE_PLAYER:
                if (vParam.Count == 1)
                {
                    // Hides all three role-specific UI sets before enabling the one for the new
                    // type. A type outside the three cases leaves all of them hidden.
                    CloseRoleUI();
                    PlayerType playerType = (PlayerType)System.Convert.ToInt32(vParam[0]);
                    switch (playerType)
                    {
                        case PlayerType.WARRIOR:
                            ToggleWarriorUI(true);
                            break;
                        case PlayerType.WIZARD:
                            ToggleWizardUI(true);
                            break;
                        case PlayerType.SUMMONER:
                            ToggleSummonerUI(true);
                            break;
                        default:
                            break;
                    }
                }
                break;
            case GAME_EVENT_ID.GE_ENTER_MENU:
                break;
            case GAME_EVENT_ID.GE_NEW_BOX:
                allBox++;
                break;
            case GAME_EVENT_ID.GE_DESTROY_BOX:
                allBox--;
                // Example: finish arrives with 2 boxes left. The first destroy brings the count to
                // 1 and nothing happens; the second brings it to 0 and opens the win menu.
                if (allBox == 0 && isGameFinish)
                {
                    ShowWinMenu();
                }
                break;
            case GAME_EVENT_ID.Escape:
                DealEscapeEvents();
                break;
            case GAME_EVENT_ID.ShowExitWin:
                ShowExitWindow();
                break;
            default:
                break;
        }
    }

    void ShowExitWindow()
    {
        // Picks the dialog by language, using the Chinese variant when the language string is
        // "Chinese", and flips its active state. The other dialog is left as it is.
        GameObject exitGo = UIGoManager.Instance.quitGame;
        if (Localization.instance.currentLanguage == "Chinese")
        {
            exitGo = UIGoManager.Instance.quitGameCH;
        }

        if (exitGo.activeSelf)
        {
            exitGo.SetActive(false);
        }
        else
        {
            exitGo.SetActive(true);
        }
    }

    void DealEscapeEvents()
    {
        // Escape is handled in priority order. On the start screen it toggles the exit dialog.
        // While the in-game HUD is active it toggles the pause menu. Otherwise it closes whatever
        // sub-window was recorded in closeLastWinCmd.
        if (UIGoManager.Instance.ShowInGameStart.activeSelf)
        {
            ShowExitWindow();
        }
        else if (UIGoManager.Instance.ShowInGameRuning.activeSelf)
        {
            TogglePauseMenu();
        }
        else
        {
            if (!string.IsNullOrEmpty(closeLastWinCmd))
            {
                // SendMessage calls the named method on each component of this GameObject.
                // Clearing the name afterwards means a second Escape does nothing until another
                // window sets it again.
                gameObject.SendMessage(closeLastWinCmd);
            }
            closeLastWinCmd = string.Empty;
        }
    }

    #region SubMenu
    void CloseAllSkillUI()
    {
        ToggleWizardUI(false);
        ToggleWarriorUI(false);
        ToggleSummonerUI(false);
    }

    void CloseRoleUI()
    {
        ToggleWizardUI(false);
        ToggleWarriorUI(false);
        ToggleSummonerUI(false);
    }

    void ToggleWizardUI(bool enable)
    {
        // Each role has its own list of objects that are shown only for that role, and every
        // object in the list gets the same state.
        foreach (var go in UIGoManager.Instance.Only4Wizard)
        {
            go.SetActive(enable);
        }
    }

    void ToggleWarriorUI(bool enable)
    {
        foreach (var go in UIGoManager.Instance.Only4Warrior)
        {
            go.SetActive(enable);
        }
    }

    void ToggleSummonerUI(bool enable)
    {
        foreach (var go in UIGoManager.Instance.Only4Summoner)
        {
            go.SetActive(enable);
        }
    }

    void CloseAllShowMenu()
    {
        // The order matters here. CloseRoleInfo re-shows the game menu, which also turns on the
        // level-select icon, so the last call hides that icon again.
        CloseRoleInfo();
        CloseShowLevel();
        ToogleBaseLevelIcon(false);
    }
    #endregion

    #region MainMenu
    public void ClickStartGame()
    {
        // Order: fresh game data, then player info, then GE_GAME_INITIAL, which this class handles
        // by clearing weapon items. After that come the level list and the main menu.
        GameInfoManager.Instance.StartNewGame();
        PlayerManager.Instance.LoadPlayerInfo();

        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_GAME_INITIAL);
        FirstInitialLevelList();
        ShowMainMenu();
    }

    public void ClickLoadGame()
    {
        // Does nothing when there is no save. No GE_GAME_INITIAL is pushed here, so existing
        // weapon items stay and are matched by guid on the next bag view.
        if (!GameInfoManager.Instance.CheckSaveExist()) return;

        GameInfoManager.Instance.LoadGameInfo();
        PlayerManager.Instance.LoadPlayerInfo();


        FirstInitialLevelList();
        ShowMainMenu();
    }

    void ShowMainMenu()
    {
        // Hides the start screen and shows the game menu with its level icons, then tells the game
        // info manager that the menu has been entered.
        ShowGameStartMenu(false);
        ShowGameMenu(true);

        GameInfoManager.Instance.EnterMenu();
    }

    public void ShowGameMenu(bool enable)
    {
        UIGoManager.Instance.ShowInGameMenu.SetActive(enable);

        ToogleBaseLevelIcon(enable);
    }

    public void ShowGameStartMenu(bool enable)
    {
        // Even when hiding, this refreshes the buttons so that exactly one of load or new game is
        // active, based on whether a save exists.
        UIGoManager.Instance.ShowInGameStart.SetActive(enable);
        UIGoManager.Instance.menuStartBG.SetActive(enable);

        if (GameInfoManager.Instance.CheckSaveExist())
        {
            UIGoManager.Instance.loadGameBtn.SetActive(true);
            UIGoManager.Instance.StartNewGameBtn.SetActive(false);
        }
        else
        {
            UIGoManager.Instance.loadGameBtn.SetActive(false);
            UIGoManager.Instance.StartNewGameBtn.SetActive(true);
        }
    }

    public void Return2Start()
    {
        ShowGameMenu(false);
        ShowGameStartMenu(true);
    }

    public void CloseAllMenu()
    {
        ShowGameMenu(false);
        ShowGameStartMenu(false);
    }

    #endregion

    #region RunningMenu
    void ToggleGameRunningMenu(bool enable)
    {
        // The HUD and the direction control are always shown or hidden together.
        UIGoManager.Instance.ShowInGameRuning.SetActive(enable);
        UIGoManager.Instance.gameControlDirection.SetActive(enable);
    }


    void ExitGame()
    {
        LogManager.LogWarning("Exit Game.");
    }

    void TogglePauseMenu()
    {
        // Pause and resume are symmetric. Showing the pause menu pauses the game and hides the HUD
        // and direction control; closing it resumes the game and restores them.
        if (UIGoManager.Instance.gamePauseMenu.activeSelf)
        {
            ClosePauseMenu();
        }
        else
        {
            ShowPauseMenu();
        }
    }

    void ClosePauseMenu()
    {
        UIGoManager.Instance.gamePauseMenu.SetActive(false);
        GameInfoManager.Instance.ResumeGame();

        UIGoManager.Instance.ShowInGameRuning.SetActive(true);
        UIGoManager.Instance.gameControlDirection.SetActive(true);
    }

    void ShowPauseMenu()
    {
        UIGoManager.Instance.gamePauseMenu.SetActive(true);
        GameInfoManager.Instance.PauseGame();

        UIGoManager.Instance.ShowInGameRuning.SetActive(false);
        UIGoManager.Instance.gameControlDirection.SetActive(false);
    }

    /// <summary>
    /// 退出关卡，继续游戏
    /// </summary>
    void ExitLevel()
    {
        // ClosePauseMenu resumes the game and turns the HUD on, and the next call turns it off
        // again. The HUD therefore ends up hidden whether or not the game was paused. Then come
        // GE_EXIT_LEVEL, the clearing of level config, player, UI and monsters, the return to the
        // main menu, and hiding the banner ad.
        ClosePauseMenu();
        ToggleGameRunningMenu(false);

        CloseAllSkillUI();
        CloseLevelName();

        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_EXIT_LEVEL);
        LevelManager.Instance.ClearLevelCfg();
        PlayerManager.Instance.ClearCurrentPlayer();
        UIGoManager.Instance.ClearAllUI();
        MonsterGenerator.Instance.Clear();

        ShowMainMenu();

        AdMobPlugin.HideBannerView();
    }
    #endregion

    #region WinMenu
    void ShowWinMenu()
    {
        // Only shows the panel; it does not pause the game. CloseWinMenu resumes the game anyway.
        UIGoManager.Instance.gameWinMenu.SetActive(true);
    }

    void CloseWinMenu()
    {
        GameInfoManager.Instance.ResumeGame();
        UIGoManager.Instance.gameWinMenu.SetActive(false);
    }

    void ClickWinBtn()
    {
        // Closes the result panel first, so its resume runs before ExitLevel tears the level down.
        // ClickFailedBtn follows the same order.
        CloseWinMenu();
        ExitLevel();
    }

    void Jump2Comment()
    {
        // The URL comes from a localized key and is replaced by a fixed store page when the build
        // targets one particular market type.
        string url = Localization.instance.Get("AndroidFeedbackUrlEn");
        if (VersionControl.Instance.Market == VersionControl.MarketType.Amazon)
        {
            url = "http://www.amazon.com/gp/mas/dl/android?p=com.example.thesaintsfull";
        }

        Application.OpenURL(url);
    }
    #endregion

    #region FailedMenu
    void ShowFailedMenu()
    {
        // Unlike the win menu, the failed menu pauses the game while it is shown.
        GameInfoManager.Instance.PauseGame();
        UIGoManager.Instance.gameFailedMenu.SetActive(true);

    }

    void CloseFailedMenu()
    {
        GameInfoManager.Instance.ResumeGame();
        UIGoManager.Instance.gameFailedMenu.SetActive(false);
    }

    void ClickFailedBtn()
    {
        CloseFailedMenu();
        ExitLevel();
    }
    #endregion

    #region LevelMenu
    void StartLevelByParms(int levelIndex, int hardType)
    {
        // Resumes first so the new level does not start paused. The event's arguments are, by
        // position, levelIndex, hardType and then the levelId field rather than a parameter.
        // Listeners read them by position, so this order must be kept.
        GameInfoManager.Instance.ResumeGame();

        List<string> eventKey = new List<string>();
        eventKey.Add(levelIndex.ToString());
        eventKey.Add(hardType.ToString());
        eventKey.Add(levelId.ToString());
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_LOAD_SCENE, eventKey);

        ToogleBaseLevelIcon(true);
        UIGoManager.Instance.menuLevelInfos.gameObject.SetActive(false);
        CloseAllMenu();
    }

    void StartLevel()
    {
        // Checks the level again, because the level fields may have been overwritten by a click on
        // a locked entry. The clear below stops Escape inside the level from calling the
        // level-info close method.
        bool isEnable = GameInfoManager.Instance.GetLevelEnable(levelId);
        if (!isEnable) return;

        StartLevelByParms(levelIndex, levelHard);
        closeLastWinCmd = string.Empty;
    }

    void UpdateLevelStar()
    {
    }

    void ShowLevelName(int levelIndex)
    {
        // For example, 3 gives "Current Level: 3". The label is looked up among the children of
        // the level-name object.
        string levelStr = "Current Level: " + levelIndex;
        UIGoManager.Instance.runLevelName.gameObject.SetActive(true);
        UILabel lbName = UIGoManager.Instance.runLevelName.GetComponentInChildren<UILabel>();
        lbName.text = levelStr;
    }

    void ToogleBaseLevelIcon(bool enable)
    {
        UIGoManager.Instance.gameLevelSelect.SetActive(enable);
    }

    void ShowLevelInfo(GameObject levelGo)
    {
        // Entry names are built by AddNewLevel as letter_id_sceneId_hard. Counting from the end,
        // "C_2_5_1" gives levelId 2, levelIndex 5 and levelHard 1. The fields are written before
        // the enabled check, so a click on a locked level still overwrites them.
        string[] infos = levelGo.name.Split(new char[] { '_' });

        // 用level的表格id来进行关卡是否可用的判断
        levelId = System.Convert.ToInt32(infos[infos.Length - 3]);
        // 用sceneid来进行加载完成判断
        levelIndex = System.Convert.ToInt32(infos[infos.Length - 2]);
        // 用难度进行场景的加载
        levelHard = System.Convert.ToInt32(infos[infos.Length - 1]);

        bool isEnable = GameInfoManager.Instance.GetLevelEnable(levelId);
        if (!isEnable)
        {
            // A locked level only pushes a message key and leaves the current screen unchanged.
            CEventSystem.Instance.PushEvent(
                GAME_EVENT_ID.GE_SHOW_MSG_KEY,
                "Msg_AttackPreScene");
            return;
        }

        CloseAllShowMenu();
        UIGoManager.Instance.menuLevelInfos.gameObject.SetActive(true);

        UpdateEnableBuffs();
        UpdateLevelInfo(levelIndex);
        ShowGameMenu(false);
        // Escape now returns from the level info to the game menu through LevelReturn2MainMenu.
        closeLastWinCmd = "LevelReturn2MainMenu";
    }

    void LevelReturn2MainMenu()
    {
        // Hides the level info, which re-shows the level icon, and shows the game menu again.
        CloseShowLevel();
        ShowGameMenu(true);
    }

    #endregion

    #region ShopMenu
    void ShowShopMenu()
    {
        // Swaps the game menu for the shop and records the shop's return method for Escape.
        ShowGameMenu(false);
        ShowShop();
        closeLastWinCmd = "ShopReturn2Main";
    }

    void ShopReturn2Main()
    {
        CloseShop();
        ShowGameMenu(true);
    }

    void CloseShop()
    {
        UIGoManager.Instance.goShopMenu.SetActive(false);
    }

    void ShowShop()
    {
        UIGoManager.Instance.goShopMenu.SetActive(true);
    }
    #endregion

    #region RoleMenu
    void RoleReturn2Main()
    {
        // Close path for the role panel, mirroring ShopReturn2Main.
        CloseRoleInfo();
        ShowGameMenu(true);
    }
    #endregion
    void UpdateLevelInfo(int levelIndex)
    {
        // The row is looked up by the levelId field. The picture, name and description are
        // localization keys stored in that row.
        UpdateLevelStar();
        COMMON_DBC cfg = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_LEVEL_LIST);
        DBC_LEVEL_LIST lcfg = cfg.Search_Index_EQU<DBC_LEVEL_LIST>(levelId);
        UIGoManager.Instance.levelPic.spriteName = Localization.instance.Get(lcfg.scenePic);
        UIGoManager.Instance.levelName.text = Localization.instance.Get(lcfg.dicSceneName);
        UIGoManager.Instance.levelDesc.text = Localization.instance.Get(lcfg.dicSceneDesc);
    }

    void UpdateEnableBuffs()
    {
        // Each buff label shows the buy prompt at level 0, and otherwise the level prefix followed
        // by the number; for example, level 3 shows the prefix then "3".
        string strBuy = Localization.instance.Get("Msg_BuffBuyTag");
        string strLevel = Localization.instance.Get("Msg_BuffLevel");
        if (GameInfoManager.Instance.Infos.BuffATNLevel == 0)
        {
            UIGoManager.Instance.AtnBuffLevel.text = strBuy;
        }
        else
        {
            UIGoManager.Instance.AtnBuffLevel.text = strLevel + GameInfoManager.Instance.Infos.BuffATNLevel;
        }

        if (GameInfoManager.Instance.Infos.BuffDefLevel == 0)
        {
            UIGoManager.Instance.DefBuffLevel.text = strBuy;
        }
        else
        {
            UIGoManager.Instance.DefBuffLevel.text = strLevel + GameInfoManager.Instance.Infos.BuffDefLevel;
        }

        if (GameInfoManager.Instance.Infos.BuffINTLevel == 0)
        {
            UIGoManager.Instance.IntBuffLevel.text = strBuy;
        }
        else
        {
            UIGoManager.Instance.IntBuffLevel.text = strLevel + GameInfoManager.Instance.Infos.BuffINTLevel;
        }

        if (GameInfoManager.Instance.Infos.BuffRESLevel == 0)
        {
            UIGoManager.Instance.ResBuffLevel.text = strBuy;
        }
        else
        {
            UIGoManager.Instance.ResBuffLevel.text = strLevel + GameInfoManager.Instance.Infos.BuffRESLevel;
        }

        if (GameInfoManager.Instance.Infos.BuffBLOODLevel == 0)
        {
            UIGoManager.Instance.BloodBuffLevel.text = strBuy;
        }
        else
        {
            UIGoManager.Instance.BloodBuffLevel.text = strLevel + GameInfoManager.Instance.Infos.BuffBLOODLevel;
        }

        if (GameInfoManager.Instance.Infos.BuffMANALevel == 0)
        {
            UIGoManager.Instance.ManaBuffLevel.text = strBuy;
        }
        else
        {
            UIGoManager.Instance.ManaBuffLevel.text = strLevel + GameInfoManager.Instance.Infos.BuffMANALevel;
        }

    }

    public void CloseShowLevel()
    {
        // Hides the level info panel and brings back the level-select icon.
        UIGoManager.Instance.menuLevelInfos.gameObject.SetActive(false);
        ToogleBaseLevelIcon(true);
    }

    void CloseLevelName()
    {
        UIGoManager.Instance.runLevelName.gameObject.SetActive(false);
    }

    #region PlayerInfos
    void ShowRoleInfo()
    {
        // Opens the role panel on its attribute view. The buff and skill variants call this first
        // and then switch views.
        ShowGameMenu(false);

        UIGoManager.Instance.goRoleMenu.SetActive(true);
        UI_UpdateRoleInfos uiUpdate = UIGoManager.Instance.goRoleMenu.GetComponent<UI_UpdateRoleInfos>();
        uiUpdate.ShowAttr();
        closeLastWinCmd = "CloseRoleInfo";
    }

    void ShowBuffInfo()
    {
        ShowRoleInfo();
        UI_UpdateRoleInfos uiUpdate = UIGoManager.Instance.goRoleMenu.GetComponent<UI_UpdateRoleInfos>();
        uiUpdate.ShowBuff();
        closeLastWinCmd = "CloseRoleInfo";
    }

    void ShowSkillInfo()
    {
        ShowRoleInfo();
        UI_UpdateRoleInfos uiUpdate = UIGoManager.Instance.goRoleMenu.GetComponent<UI_UpdateRoleInfos>();
        uiUpdate.ShowSkill();
        closeLastWinCmd = "CloseRoleInfo";
    }

    void CloseRoleInfo()
    {
        // Also re-shows the game menu, so anything calling this to close other panels brings the
        // menu back.
        UIGoManager.Instance.goRoleMenu.SetActive(false);

        ShowGameMenu(true);
    }

    #endregion

    #region  BuffMenu

    void ShowMsgBuyBefore()
    {
        // Shown when the player picks a buff whose level is still 0.
        ShowMsg("Msg_BuffBuyBefore");
    }

    void ShowMsg(string msg)
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, msg);
    }

    void SelectBuffAtn()
    {
        // Only a bought buff, with a non-zero level, can be toggled into the selection. The slots
        // are redrawn afterwards. The other five selectors follow the same pattern.
        if (GameInfoManager.Instance.Infos.BuffATNLevel != 0)
        {
            GameInfoManager.Instance.ToggleSelectBuff(BuffType.ATN);
            RefreshBuffInso();
        }
        else
        {
            ShowMsgBuyBefore();
        }
    }

    void SelectBuffDef()
    {
        if (GameInfoManager.Instance.Infos.BuffDefLevel != 0)
        {
            GameInfoManager.Instance.ToggleSelectBuff(BuffType.DEF);
            RefreshBuffInso();
        }
        else
        {
            ShowMsgBuyBefore();
        }
    }

    void SelectBuffInt()
    {
        if (GameInfoManager.Instance.Infos.BuffINTLevel != 0)
        {
            GameInfoManager.Instance.ToggleSelectBuff(BuffType.INT);
            RefreshBuffInso();
        }
        else
        {
            ShowMsgBuyBefore();
        }

    }

    void SelectBuffRes()
    {
        if (GameInfoManager.Instance.Infos.BuffRESLevel != 0)
        {
            GameInfoManager.Instance.ToggleSelectBuff(BuffType.RES);
            RefreshBuffInso();
        }
        else
        {
            ShowMsgBuyBefore();
        }
    }

    void SelectBuffBlood()
    {
        if (GameInfoManager.Instance.Infos.BuffBLOODLevel != 0)
        {
            GameInfoManager.Instance.ToggleSelectBuff(BuffType.SuckBlood);
            RefreshBuffInso();
        }
        else
        {
            ShowMsgBuyBefore();
        }
    }

    void SelectBuffMana()
    {
        if (GameInfoManager.Instance.Infos.BuffMANALevel != 0)
        {
            GameInfoManager.Instance.ToggleSelectBuff(BuffType.SuckMana);
            RefreshBuffInso();
        }
        else
        {
            ShowMsgBuyBefore();
        }
    }

    void RefreshBuffInso()
    {
        // buff01 and buff02 use -1 for an empty slot. The selection screen and the in-game icons
        // always get the same two sprites.
        string name1 = "SlotEmpty";
        string name2 = "SlotEmpty";

        if (GameInfoManager.Instance.buff01 != -1)
        {
            name1 = GetBuffName(GameInfoManager.Instance.buff01);
        }

        if (GameInfoManager.Instance.buff02 != -1)
        {
            name2 = GetBuffName(GameInfoManager.Instance.buff02);
        }

        UIGoManager.Instance.SelectBuff01.spriteName = name1;
        UIGoManager.Instance.SelectBuff02.spriteName = name2;

        UIGoManager.Instance.InGameBuff01.spriteName = name1;
        UIGoManager.Instance.InGameBuff02.spriteName = name2;
    }

    string GetBuffName(int buffId)
    {
        // Casts the stored int to BuffType. Any value with no case keeps "SlotEmpty".
        BuffType buffType = (BuffType)buffId;
        string sprName = "SlotEmpty";
        switch (buffType)
        {
            case BuffType.ATN:
                sprName = "PhysicsAttack";
                break;
            case BuffType.DEF:
                sprName = "PhysicsDefence";
                break;
            case BuffType.INT:
                sprName = "MagicAttack";
                break;
            case BuffType.RES:
                sprName = "MagicDefence";
                break;
            case BuffType.SuckBlood:
                sprName = "GetBlood";
                break;
            case BuffType.SuckMana:
                sprName = "GetMana";
                break;
            default:
                break;
        }

        return sprName;
    }
    #endregion

    #region Player Behavior
    void TogglePlayBulletTime()
    {
        // Toggles bullet time, then dismisses the first-time tip if it is showing.
        BulletTimeSystem.Instance.TogglePlay();

        CheckBulletTimeTip();
    }

    void CheckBulletTimeTip()
    {
        // If the tip is visible, it is hidden, its parent's local z is reset to 0, the game
        // resumes and the tip is recorded as shown.
        if (UIGoManager.Instance.goHelpBulletTime.activeSelf)
        {
            UIGoManager.Instance.goHelpBulletTime.SetActive(false);
            Vector3 localPosition = UIGoManager.Instance.goHelpBulletTimeParent.transform.localPosition;
            localPosition.z = 0;
            UIGoManager.Instance.goHelpBulletTimeParent.transform.localPosition = localPosition;
            GameInfoManager.Instance.ResumeGame();

            GameInfoManager.Instance.SetAlreadyShowTip(2u);
        }
    }
    #endregion
    #region Bag
    void ShowBagManager()
    {
        // CloseAllShowMenu may re-show the game menu through CloseRoleInfo, and CloseAllMenu then
        // hides it again before the bag opens on the weapons tab.
        CloseAllShowMenu();
        CloseAllMenu();

        UIGoManager.Instance.BagManagerRoot.SetActive(true);
        ShowBagWeapons();
        closeLastWinCmd = "CloseBagManager";
    }

    void ShowBagWeapons()
    {
        // Syncs the weapon items before showing them. Equip, sell and strengthen are only offered
        // on the weapons tab.
        UpdateBagWeaponInfo();
        UIGoManager.Instance.btnEquip.SetActive(true);
        UIGoManager.Instance.btnSell.SetActive(true);
        UIGoManager.Instance.btnStrength.SetActive(true);

        UIGoManager.Instance.panelWeapons.SetActive(true);
        UIGoManager.Instance.panelOthers.SetActive(false);
    }

    void ShowBagOthers()
    {
        UpdateBagOtherInfos();
        UIGoManager.Instance.btnEquip.SetActive(false);
        UIGoManager.Instance.btnSell.SetActive(false);
        UIGoManager.Instance.btnStrength.SetActive(false);

        UIGoManager.Instance.panelOthers.SetActive(true);
        UIGoManager.Instance.panelWeapons.SetActive(false);
    }

    void UpdateBagOtherInfos()
    {
        // Each count is shown after the same localized prefix.
        string num = Localization.instance.Get("BagWin_Num");
        UIGoManager.Instance.numRed.text = num + GameInfoManager.Instance.Infos.BloodBottle;
        UIGoManager.Instance.numBlue.text = num + GameInfoManager.Instance.Infos.ManaBottle;

        UIGoManager.Instance.numOpenSlot.text = num + GameInfoManager.Instance.Infos.OpenSlotStone;
        UIGoManager.Instance.numLevelUp.text = num + GameInfoManager.Instance.Infos.LevelUpStone;
        UIGoManager.Instance.numAddAttack1.text = num + GameInfoManager.Instance.Infos.StoneLv1;
        UIGoManager.Instance.numAddAttack2.text = num + GameInfoManager.Instance.Infos.StoneLv2;
        UIGoManager.Instance.numAddAttack3.text = num + GameInfoManager.Instance.Infos.StoneLv3;
        UIGoManager.Instance.numAddAttack4.text = num + GameInfoManager.Instance.Infos.StoneLv4;
    }

    void StrengthReturn2Bag()
    {
        // Reopens the bag fully, which resyncs the items and sets the Escape target again.
        UIGoManager.Instance.WeaponLevelUpRoot.SetActive(false);
        ShowBagManager();
    }

    void ShowWeaponStrengthWin()
    {
        // Requires a selected weapon. The weapon data is fetched again by guid so the window shows
        // the current values.
        if (string.IsNullOrEmpty(currentWeaponId)) return;

        UIGoManager.Instance.BagManagerRoot.SetActive(false);
        UIGoManager.Instance.WeaponLevelUpRoot.SetActive(true);

        if (updateStrength == null)
        {
            updateStrength = UIGoManager.Instance.WeaponLevelUpRoot.GetComponent<UpdateEquipStrength>();
        }

        updateStrength.weapon = GameInfoManager.Instance.GetWeapon(currentWeaponId);
        updateStrength.UpdateInfo();
        updateStrength.UpdateWeaponScript = currUpdateWeaponScript;

    }

    void CloseBagManager()
    {
        UIGoManager.Instance.BagManagerRoot.SetActive(false);
        // ShowMainMenu already turns on the level icon through ShowGameMenu(true), so the call
        // below repeats that.
        ShowMainMenu();

        ToogleBaseLevelIcon(true);
    }
    #endregion

    #region Weapons Manager
    /// <summary>
    /// Static, so it is shared by every instance and outlives this component. It maps a weapon guid
    /// to the list item showing it.
    /// </summary>
    static Dictionary<string, UpdateWeaponInfo> allWeapons = new Dictionary<string, UpdateWeaponInfo>();
    /// <summary>
    /// Guid of the selected weapon; empty means none is selected.
    /// </summary>
    static string currentWeaponId = string.Empty;
    bool CheckWeaponExist(string key)
    {
        return allWeapons.ContainsKey(key);
    }

    /// <summary>
    /// 添加一个新武器
    /// </summary>
    void AddNewWeapon(DBC_WEAPON weapon)
    {
        // The clone's name gets "@" plus the guid, which SelectWeapon splits on '@' and takes the
        // last piece of. For example, a name ending in "@42" gives "42".
        GameObject wpGo = Instantiate(UIGoManager.Instance.BagWeaponTemplete, Vector3.zero, Quaternion.identity) as GameObject;
        wpGo.name = wpGo.name + "@" + weapon.guid;
        wpGo.SetActive(true);

        UpdateWeaponInfo scpt = wpGo.GetComponent<UpdateWeaponInfo>();
        if (scpt != null)
        {
            scpt.WeaponInfo = weapon;
            scpt.UpdateInfo();
        }

        wpGo.transform.parent = UIGoManager.Instance.BagWeaponGrid.transform;
        // Dictionary.Add throws on a duplicate guid, so UpdateBagWeaponInfo checks
        // CheckWeaponExist before calling this.
        allWeapons.Add(weapon.guid, scpt);

        // The first item added while nothing is selected becomes the selection, which also builds
        // the preview model.
        if (string.IsNullOrEmpty(currentWeaponId))
        {
            SelectWeapon(wpGo);
        }
    }

    void UpdateWeapon(DBC_WEAPON weapon)
    {
        UpdateWeaponInfo scpt;
        if (allWeapons.TryGetValue(weapon.guid, out scpt))
        {
            scpt.WeaponInfo = weapon;
            scpt.UpdateInfo();
        }
    }

    void DelWeaponGo(string guid)
    {
        UpdateWeaponInfo scpt;
        if (allWeapons.TryGetValue(guid, out scpt))
        {
            // DestroyImmediate removes the object at once rather than at the end of the frame, so
            // it is already gone when the grid is repositioned.
            DestroyImmediate(scpt.gameObject);
            allWeapons.Remove(guid);
        }

        UIGoManager.Instance.BagWeaponGrid.Reposition();
    }

    void ClearAllWeaponGo()
    {
        // Destroys every item and resets the selection. The preview model is left in place.
        if (allWeapons == null) return;

        foreach (var scpt in allWeapons.Values)
        {
            DestroyImmediate(scpt.gameObject);
        }
        allWeapons.Clear();
        currentWeaponId = string.Empty;
    }

    void SellWeapon()
    {
        // Only a selected weapon that is not equipped can be sold. Its item is removed after the
        // data.
        if (!string.IsNullOrEmpty(currentWeaponId) && !GameInfoManager.Instance.IsWeaponEquip(currentWeaponId))
        {
            GameInfoManager.Instance.SellWeapon(currentWeaponId);
            DelWeaponGo(currentWeaponId);
        }
    }

    void DoubleClickWeapon(GameObject wpGo)
    {
        // Selects the item, then opens the strength window for it.
        SelectWeapon(wpGo);

        ShowWeaponStrengthWin();
    }

    void SelectWeapon(GameObject wpGo)
    {
        // Reads the guid back from the suffix added in AddNewWeapon.
        string[] guids = wpGo.name.Split(new char[] { '@' });
        string guid = guids[guids.Length - 1];
        currentWeaponId = guid;
        currUpdateWeaponScript = wpGo.GetComponent<UpdateWeaponInfo>();

        ShowWeaponModel();
    }

    void ShowWeaponModel()
    {
        // Replaces any earlier preview. Destroy takes effect at the end of the frame.
        if (currentPlayer != null)
        {
            Destroy(currentPlayer.gameObject);
            currentPlayer = null;
        }

        // The model kind is the weapon's type cast to PlayerType. The position and scale follow
        // the screen size: at 1920x1080 this gives x -640, y -180 (integer division 1080/6) and
        // scale 270 (1080/4).
        currentPlayer = UIGoManager.Instance.GetShowModel((PlayerType)currUpdateWeaponScript.WeaponInfo.type, currUpdateWeaponScript.WeaponInfo);

        currentPlayer.transform.parent = UIGoManager.Instance.BagManagerRoot.transform;
        currentPlayer.transform.localPosition = new Vector3(-Screen.width / 3f, -Screen.height / 6, -300);
        currentPlayer.transform.localScale = (Screen.height / 4) * Vector3.one;
    }

    void UpdateBagWeaponInfo()
    {
        // Refreshes items whose guid already has one and creates the rest. Items are only removed
        // through DelWeaponGo, never here.
        foreach (DBC_WEAPON wp in GameInfoManager.Instance.Bags.allWeapons.Values)
        {
            if (CheckWeaponExist(wp.guid))
            {
                UpdateWeapon(wp);
            }
            else
            {
                AddNewWeapon(wp);
            }
        }

        UIGoManager.Instance.BagWeaponGrid.Reposition();
    }

    void EquipWeapon()
    {
        // Only a selected weapon that is not yet equipped can be equipped. The items are resynced
        // afterwards to show the new state.
        if (!string.IsNullOrEmpty(currentWeaponId) && !GameInfoManager.Instance.IsWeaponEquip(currentWeaponId))
        {
            GameInfoManager.Instance.EquipWeapon(currentWeaponId);

            UpdateBagWeaponInfo();
        }

    }

    #endregion

    #region Level List
    /// <summary>
    /// 根据关卡信息，显示当前关卡列表
    /// </summary>
    void FirstInitialLevelList()
    {
        // Builds one entry per row of the level table, repositions the grid once, and then sets
        // the flag so later calls return straight away.
        if (alreadyInitialLevelList) return;

        COMMON_DBC cfg = CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_LEVEL_LIST);
        foreach (DBC_LEVEL_LIST lcfg in  cfg.Dicts.Values)
        {
            AddNewLevel(lcfg);
        }

        UIGoManager.Instance.levelSelectGrid.Reposition();

        alreadyInitialLevelList = true;
    }

    void AddNewLevel(DBC_LEVEL_LIST level)
    {
        GameObject wpGo = Instantiate(UIGoManager.Instance.levelTemplate, Vector3.zero, Quaternion.identity) as GameObject;
        // The letter is char 65 plus the id, so id 0 gives 'A' and id 2 gives 'C'. ShowLevelInfo
        // parses the last three '_' fields of this name, so the format has to stay in step with
        // it.
        char index = System.Convert.ToChar(65 + level.id);
        wpGo.name = index.ToString() + "_" + level.id + "_" + level.sceneId + "_" + level.sceneHard;
        wpGo.SetActive(true);

        UI_UpdateLevel scpt = wpGo.GetComponent<UI_UpdateLevel>();
        if (scpt != null)
        {
            scpt.LevelConfig = level;
            scpt.UpdateAll();
        }

        wpGo.transform.parent = UIGoManager.Instance.levelSelectGrid.transform;
    }
    #endregion
    #region Test LevelUp / LevelDown

    void LevelUp()
    {
        // Raises the current player's attribute level for its player type. LevelDown lowers it the
        // same way.
        PlayerManager.Instance.CurrentPlayer.Attribute.LevelUp(
            PlayerManager.Instance.CurrentPlayerType);
    }

    void LevelDown()
    {
        PlayerManager.Instance.CurrentPlayer.Attribute.LevelDown(
            PlayerManager.Instance.CurrentPlayerType);
    }
    #endregion


    #region Help
    void ShowHelp()
    {
        // ClosePauseMenu resumes the game and shows the HUD, so the game is paused again here to
        // keep it stopped while help is open.
        ClosePauseMenu();
        GameInfoManager.Instance.PauseGame();
        UIGoManager.Instance.goHelp.SetActive(true);
    }

    void CloseHelpMenu()
    {
        // Resumes the game that ShowHelp paused.
        GameInfoManager.Instance.ResumeGame();
        UIGoManager.Instance.goHelp.SetActive(false);
    }
    #endregion

    #region Info
    void ShowGameInfoMenu()
    {
        // Shows or hides the info panel without touching the pause state.
        UIGoManager.Instance.gameInfo.SetActive(true);
    }

    void CloseGameInfoMenu()
    {
        UIGoManager.Instance.gameInfo.SetActive(false);
    }
    #endregion

    #region Exit
    void QuitGameYes()
    {
        // Closes the application when the exit dialog is confirmed.
        Application.Quit();
    }

    void QuitGameNo()
    {
        // Uses the same language check as ShowExitWindow, so it hides the dialog that was opened.
        if (Localization.instance.currentLanguage == "Chinese")
        {
            UIGoManager.Instance.quitGameCH.SetActive(false);
        }
        else
        {
            UIGoManager.Instance.quitGame.SetActive(false);
        }
    }
    #endregion
}
