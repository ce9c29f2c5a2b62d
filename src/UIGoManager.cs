/*
 * Holds Inspector-assigned references to the game's UI objects and exposes them through a static
 * Instance. Level events show or hide the on-screen joystick: GE_START_LEVEL shows it and
 * GE_EXIT_LEVEL hides it. Update ticks the UIDamageManager pool every frame. Cloned monster HP
 * sliders are kept in a dictionary by id so they can be destroyed one by one or all together.
 * GetShowModel builds a character copy for the UI camera from one of three prefabs and a weapon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGoManager : MonoBehaviour
{
    private static UIGoManager instance;
    public Transform newUIRoot;

    public Camera UI2DCamera;

    public GameObject gameLevelSelect;
    public UIGrid levelSelectGrid;
    public GameObject levelTemplate;
    public GameObject loadGameBtn;
    public GameObject StartNewGameBtn;
    public GameObject gameControlDirection;
    public GameObject directionBall;

    public GameObject menuStartBG;
    public GameObject menuMainBG;

    public GameObject menuLevelInfos;
    public GameObject gamePauseMenu;
    public GameObject gameWinMenu;
    public GameObject gameFailedMenu;
    public GameObject gameBuffShop;
    public GameObject goShopMenu;
    public GameObject goRoleMenu;

    public UISprite SelectBuff01;
    public UISprite SelectBuff02;
    public UISprite InGameBuff01;
    public UISprite InGameBuff02;
    public UILabel AtnBuffLevel;
    public UILabel DefBuffLevel;
    public UILabel IntBuffLevel;
    public UILabel ResBuffLevel;
    public UILabel BloodBuffLevel;
    public UILabel ManaBuffLevel;

    public UILabel levelName;
    public UILabel levelDesc;
    public UISprite levelPic;

    public UISlider monsterHp;

    public GameObject runLevelName;

    public GameObject damageNum;
    public GameObject ShowInGameRuning;
    public GameObject ShowInGameStart;
    public GameObject ShowInGameMenu;

    public List<GameObject> Only4Warrior;
    public List<GameObject> Only4Wizard;
    public List<GameObject> Only4Summoner;

    public GameObject DoubleHitRoot = null;
    public UILabel DoubleHitNum = null;
    public UISlider DoubleHitSlider = null;
    public Animation DoubleHitAnim = null;
    public UISliderColors DoubleHitColors = null;

    public GameObject BagManagerRoot = null;
    public GameObject panelWeapons = null;
    public GameObject panelOthers = null;
    public GameObject btnEquip = null;
    public GameObject btnSell = null;
    public GameObject btnStrength = null;
    public UILabel numRed = null;
    public UILabel numBlue = null;
    public UILabel numOpenSlot = null;
    public UILabel numLevelUp = null;
    public UILabel numAddAttack1 = null;
    public UILabel numAddAttack2 = null;
    public UILabel numAddAttack3 = null;
    public UILabel numAddAttack4 = null;
    public UIGrid BagWeaponGrid = null;
    public GameObject BagWeaponTemplete = null;
    public GameObject WeaponLevelUpRoot = null;
    public GameObject WeaponSelStoneWin = null;
   
    //显示是否开启慢镜头
    public UpdateBulletTime UpdateBulletTimeScript = null;

    //新手帮助
    public GameObject goHelp;
    public GameObject goHelpBulletTime;
    public GameObject goHelpBulletTimeParent;
    public GameObject goHelpChangeHero;
    public GameObject goHelpChangeHeroParent;
    public GameObject gameInfo;
    public GameObject quitGame;
    public GameObject quitGameCH;
    public GameObject payForUnlockGame;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Handlers are registered in Start, so level events pushed before this component starts do
        // not reach it.
        RegistEvent();
    }
    /// <summary>
    /// Maps an owner id to the HP slider clone created for it.
    /// </summary>
    private Dictionary<int, GameObject> allDynamicUI = new Dictionary<int, GameObject>();

    public UIGoManager()
    {
        instance = this;
    }

    public static UIGoManager Instance
    {
        get
        {
            return instance;
        }
    }

    private bool enableShowControlIcon = false;
    public void RegistEvent()
    {
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_START_LEVEL, MoveEvents);
        CEventSystem.Instance.RegisterEventHandle(GAME_EVENT_ID.GE_EXIT_LEVEL, MoveEvents);
    }

    public void MoveEvents(GAME_EVENT_ID gameEventId, List<string> vParam)
    {
        if (gameEventId == GAME_EVENT_ID.GE_START_LEVEL)
        {
            enableShowControlIcon = true;
            // InputManager uses this joystick's screen position as the movement centre.
            gameControlDirection.SetActive(true);
        }
        else if (gameEventId == GAME_EVENT_ID.GE_EXIT_LEVEL)
        {
            enableShowControlIcon = false;
            gameControlDirection.SetActive(false);
        }
    }

    void Update()
    {
        // This is the per-frame driver for damage numbers, so they move only while this component
        // updates.
        UIDamageManager.Instance.Tick();
    }

    internal UISlider NewUIHp(int id)
    {

        GameObject ui = Instantiate(monsterHp.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        ui.SetActive(true);
        ui.transform.parent = newUIRoot;
        // Scale is reset after reparenting, because setting transform.parent keeps the world
        // scale.
        ui.transform.localScale = Vector3.one;
        UISlider UIHp = ui.GetComponent<UISlider>();
        // A repeated id replaces the stored object.
        if (allDynamicUI.ContainsKey(id))
            allDynamicUI[id] = ui;
        else
            allDynamicUI.Add(id, ui);
        return UIHp;
    }

    public void DestroyUI(int id)
    {
        if (allDynamicUI.ContainsKey(id))
        {
            GameObject ui = allDynamicUI[id];
            // Unity's bool conversion is false for an already destroyed object, so Destroy is
            // skipped but the entry is still removed.
            if (ui)
            {
                Destroy(ui);
            }
            allDynamicUI.Remove(id);
        }
    }

    public void ClearAllUI()
    {
        foreach (GameObject o in allDynamicUI.Values)
        {
            if (o)
                Destroy(o);
        }
        allDynamicUI.Clear();
    }

    public Player GetShowModel(PlayerType type)
    {
        DBC_WEAPON weaponDbc = null;
        // A type outside the three cases leaves weaponDbc null.
        switch (type)
        {
            case PlayerType.WARRIOR:
                weaponDbc = GameInfoManager.Instance.Bags.warriorWeapon;
                break;
            case PlayerType.WIZARD:
                weaponDbc = GameInfoManager.Instance.Bags.wizardWeapon;
                break;
            case PlayerType.SUMMONER:
                weaponDbc = GameInfoManager.Instance.Bags.summonerWeapon;
                break;
        }
        return GetShowModel(type, weaponDbc);
    }

    public Player GetShowModel(PlayerType type, DBC_WEAPON weaponDbc)
    {
        Player model = null;
        string modelPath = "Character/Warrior";
        switch (type)
        {
            case PlayerType.WARRIOR:
                modelPath = "Character/Warrior";
                model = GetPlayerModel(modelPath);
                model.ChangeWeapon(weaponDbc);
                break;
            case PlayerType.WIZARD:
                modelPath = "Character/Wizard";
                model = GetPlayerModel(modelPath);
                model.ChangeWeapon(weaponDbc);
                break;
            case PlayerType.SUMMONER:
                modelPath = "Character/Summoner";
                model = GetPlayerModel(modelPath);
                model.ChangeWeapon(weaponDbc);
                break;
        }
        // Integer division: a 1080-pixel-high screen gives a scale of 270.
        model.transform.localScale = (Screen.height/4) * Vector3.one;
        model.transform.eulerAngles = new Vector3(0, 180, 0);
        Transform[] ts = model.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
        {
            // Every child moves to the UI layer, as the loading monster does in LoadScene.
            t.gameObject.layer = LayerManager.UILayer;
        }
        // The AudioListener and NavMeshAgent are removed and particle sizes are quartered on the
        // display copy.
        AudioListener a = model.gameObject.GetComponent<AudioListener>();
        if (a != null)
            Destroy(a);

        ParticleSystem[] ps = model.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem p in ps)
        {
            p.startSize /= 4;
        }
        NavMeshAgent nav = model.gameObject.GetComponent<NavMeshAgent>();
        if (nav != null)
            Destroy(nav);

        return model;
    }

    private Player GetPlayerModel(string modelPath)
    {
        UnityEngine.Object model = Resources.Load(modelPath);

        GameObject o = Instantiate(model, Vector3.zero, Quaternion.identity) as GameObject;
        // The as cast yields null when the loaded asset is missing or not a GameObject, and null
        // is then returned.
        if (o == null)
            return null;
        NavMeshAgent nav = o.GetComponent<NavMeshAgent>();
        if (nav != null)
            Destroy(nav);
        Player player = o.GetComponent<Player>();
        if (player != null)
        {
            // initRagdoll runs on the new copy before GetShowModel changes its weapon.
            player.initRagdoll();
        }
        return player;
    }

    private void PayForUnLockGame()
    {
        PayAiYouXi.Instance.Pay();
    }

}
