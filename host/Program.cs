// The start: does the Unity player's part for the game's scripts and no more. It builds the boot
// scene, registers the UI scene, the level scenes and the prefabs that the code loads, runs frames,
// and reads typed commands, one a line, like the player's taps:
//   <object> <message> [argument]   sends a message to that object as an NGUI button would
//                                   (true/false is passed as a checkbox's bool)
//   wait <seconds>                  runs frames
//   key <KeyCode>                   presses a key for one frame
//   quit                            stops (so does the end of input)
// After each command it prints what changed on screen: label texts, panels shown or hidden.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class GameHost
{
    const int MaxPrintedChanges = 12;

    // Builds the boot scene and runs the first frames: MainBehaviour loads the tables and the menu
    // procedure loads the UI scene. The level scenes and prefabs are then registered from the tables.
    public static void Boot()
    {
        Engine.RegisterScene("UI", BuildUIScene);

        GameObject main = new GameObject("Main");
        main.SetActive(false);
        main.AddComponent<VersionControl>();
        main.AddComponent<MainBehaviour>();
        main.SetActive(true);
        NewMainCamera();

        Engine.Frame();
        RegisterLevelsAndPrefabs();
        Engine.Frame();
    }

    static void NewMainCamera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
    }

    // The UI scene: a UI root with the UI scripts, each script on the object the code looks it up on.
    public static void BuildUIScene()
    {
        GameObject root = new GameObject("UIRoot");
        root.SetActive(false);
        root.layer = LayerManager.UILayer;
        root.AddComponent<DontDestroy>();
        UIGoManager ui = root.AddComponent<UIGoManager>();
        root.AddComponent<UIMessageListener>();
        root.AddComponent<LoadScene>();
        root.AddComponent<UI_ControlUIAudio>();
        root.AddComponent<InputManager>();
        root.AddComponent<HUDFPS>();
        root.AddComponent<PayAiYouXi>();
        root.AddComponent<PayCmBilling>();
        root.AddComponent<GooglePlayStore>();
        root.AddComponent<LevelMessage>();

        // The message box and the blood warning hide and show their own object.
        Child(root, "MessageBox", true).AddComponent<UI_ShowMessageBox>();
        GameObject warning = Child(root, "BloodWarning", true);
        warning.AddComponent<AudioSource>();
        warning.AddComponent<UI_BloodWarning>().parent = root.transform;
        ui.goShopMenu = Child(root, "goShopMenu", false);
        ui.goShopMenu.AddComponent<UI_UpdateShop>();
        ui.goRoleMenu = Child(root, "goRoleMenu", false);
        ui.goRoleMenu.AddComponent<UI_UpdateRoleInfos>();
        ui.WeaponLevelUpRoot = Child(root, "WeaponLevelUpRoot", false);
        ui.WeaponLevelUpRoot.AddComponent<UpdateEquipStrength>();
        ui.WeaponSelStoneWin = Child(root, "WeaponSelStoneWin", false);
        ui.WeaponSelStoneWin.AddComponent<UpdateStoneInfo>();
        ui.BagWeaponTemplete = Child(root, "BagWeaponTemplete", false);
        ui.BagWeaponTemplete.AddComponent<UpdateWeaponInfo>();
        ui.levelTemplate = Child(root, "levelTemplate", false);
        ui.levelTemplate.AddComponent<UI_UpdateLevel>();
        ui.gameWinMenu = Child(root, "gameWinMenu", false);
        ui.gameWinMenu.AddComponent<UpdateRatingStarWin>();
        ui.ShowInGameRuning = Child(root, "ShowInGameRuning", false);
        ui.ShowInGameRuning.AddComponent<UI_UpdateInGameMenu>();
        ui.UpdateBulletTimeScript = Child(root, "UpdateBulletTimeScript", true).AddComponent<UpdateBulletTime>();
        // Objects whose label the code finds below them.
        ui.runLevelName = Child(root, "runLevelName", false);
        Child(ui.runLevelName, "runLevelNameLabel", true).AddComponent<UILabel>();
        ui.damageNum = Child(root, "damageNum", false);
        ui.damageNum.AddComponent<UILabel>();
        root.GetComponent<LoadScene>().loadProgress = Child(root, "loadProgress", false).AddComponent<UISlider>();
        Child(root.GetComponent<LoadScene>().loadProgress.gameObject, "loadTips", true).AddComponent<UILabel>();

        FillPlaceholders(root);
        root.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        go.layer = parent.layer;
        go.transform.parent = parent.transform;
        return go;
    }

    // Every inspector field that is still null gets a blank placeholder object below the script's
    // object, named after the field: a GameObject (hidden when it belongs to UIGoManager, whose
    // objects are windows the code shows), an engine or NGUI component (the script's own when its
    // object has one), or a list or array of one placeholder. Fields of the game's own types are set
    // by the code.
    static void FillPlaceholders(GameObject root)
    {
        foreach (MonoBehaviour script in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (script.GetType().Assembly != typeof(MainBehaviour).Assembly) continue;
            bool hidden = script is UIGoManager;
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(script) != null) continue;
                Type type = field.FieldType;
                if (type == typeof(GameObject))
                {
                    field.SetValue(script, Child(script.gameObject, field.Name, !hidden));
                }
                else if (type.IsArray && type.GetElementType() == typeof(GameObject))
                {
                    field.SetValue(script, new GameObject[] { Child(script.gameObject, field.Name, !hidden) });
                }
                else if (type == typeof(List<GameObject>))
                {
                    field.SetValue(script, new List<GameObject> { Child(script.gameObject, field.Name, !hidden) });
                }
                else if (typeof(Component).IsAssignableFrom(type) && type.Assembly != typeof(MainBehaviour).Assembly)
                {
                    Component own = type == typeof(Transform) ? null : script.GetComponent(type);
                    field.SetValue(script, own != null ? own : AddComponent(Child(script.gameObject, field.Name, true), type));
                }
            }
        }
    }

    static Component AddComponent(GameObject go, Type type)
    {
        if (type == typeof(Transform)) return go.transform;
        MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type);
        return (Component)add.Invoke(go, null);
    }

    // Each level scene of the scene table (an object named Scene, and the level's camera) and the
    // prefabs that the code instantiates with scripts on them.
    static void RegisterLevelsAndPrefabs()
    {
        DBC.COMMON_DBC scenes = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SCENE_CONFIG);
        foreach (DBC_SCENE_CONFIG cfg in scenes.Dicts.Values)
        {
            Engine.RegisterScene(cfg.sceneLoadName, delegate
            {
                new GameObject(Scene.SceneRootName);
                NewMainCamera();
            });
        }

        string[] heroes = { "Character/Warrior", "Character/Wizard", "Character/Summoner" };
        foreach (string path in heroes)
        {
            GameObject go = Prefab(path);
            go.AddComponent<CharacterController>();
            go.AddComponent<Animator>();
            Ragdoll(go.AddComponent<Player>());
            FillPlaceholders(go);
            Engine.RegisterPrefab(path, go);
        }

        foreach (DBC_MONSTER_CFG cfg in DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_MONSTER_CFG).Dicts.Values)
        {
            if (IsRegistered(cfg.prefabPath)) continue;
            GameObject go = Prefab(cfg.prefabPath);
            go.AddComponent<NavMeshAgent>();
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>();
            go.AddComponent<CapsuleCollider>();
            Monster monster = go.AddComponent<Monster>();
            // The monster's melee weapon, which its Awake makes a trigger it owns.
            GameObject weapon = Child(go, "weapon", true);
            weapon.AddComponent<BoxCollider>();
            weapon.AddComponent<Rigidbody>();
            monster.mWeaponList.Add(weapon.AddComponent<Weapon>());
            Ragdoll(monster);
            FillPlaceholders(go);
            Engine.RegisterPrefab(cfg.prefabPath, go);
        }

        foreach (DBC_WEAPON cfg in DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_WEAPON).Dicts.Values)
        {
            if (IsRegistered(cfg.modelName)) continue;
            GameObject go = Prefab(cfg.modelName);
            go.tag = "Weapon";
            go.layer = LayerManager.AttackMonster;
            go.AddComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<Weapon>();
            Engine.RegisterPrefab(cfg.modelName, go);
        }

        GameObject box = Prefab("Character/Baoxiang001");
        box.AddComponent<Animator>();
        box.AddComponent<BoxCollider>();
        Engine.RegisterPrefab("Character/Baoxiang001", box);
    }

    // The ragdoll root that a fly, a float or a fall hands to physics: a child with a body and a collider.
    static void Ragdoll(Character character)
    {
        GameObject root = Child(character.gameObject, "ragdollRoot", true);
        root.AddComponent<Rigidbody>();
        root.AddComponent<CapsuleCollider>();
        character.ragdollRoot = root;
    }

    static readonly HashSet<string> registered = new HashSet<string>();

    static bool IsRegistered(string path)
    {
        return !registered.Add(path);
    }

    static GameObject Prefab(string path)
    {
        GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.SetActive(false);
        return go;
    }

    // The engine's own messages and the billing SDKs' purchase callbacks never come from a tap
    // (only a test may play them).
    static readonly HashSet<string> NotTapped = new HashSet<string>
    {
        "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy", "OnApplicationQuit",
        "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit", "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit",
        "OnBillingResult", "PayAiYouXiSuccess",
    };

    // Runs one typed command and returns what changed on screen.
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return string.Empty;
        Dictionary<string, string> before = OnScreen();
        switch (words[0])
        {
            case "wait":
                Engine.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Frame();
                Engine.Frame();
                break;
            default:
                GameObject target = GameObject.Find(words[0]);
                if (target == null || words.Length < 2) return "no object " + words[0];
                if (NotTapped.Contains(words[1])) return "refused: " + words[1] + " comes from the engine or a billing SDK\n";
                if (words.Length == 3)
                {
                    GameObject argGo = GameObject.Find(words[2]);
                    bool check;
                    target.SendMessage(words[1], argGo != null ? (object)argGo : bool.TryParse(words[2], out check) ? (object)check : words[2]);
                }
                else
                {
                    target.SendMessage(words[1]);
                }
                Engine.Frame();
                Engine.Frame();
                break;
        }
        return Changes(before, OnScreen());
    }

    // What is on screen: the text of each label and the shown flag of each object, by path.
    public static Dictionary<string, string> OnScreen()
    {
        Dictionary<string, string> shown = new Dictionary<string, string>();
        foreach (GameObject root in Engine.Roots)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                string path = PathOf(t);
                UILabel label = t.GetComponent<UILabel>();
                shown[path] = t.gameObject.activeSelf ? "shown" : "hidden";
                if (label != null && label.text != string.Empty) shown[path + " text"] = label.text;
            }
        }
        return shown;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
    }

    static string ParentOf(string path)
    {
        int slash = path.LastIndexOf('/');
        return slash < 0 ? string.Empty : path.Substring(0, slash);
    }

    // The object and its parent, as the player would name them.
    static string ShortName(string path)
    {
        int slash = ParentOf(path).LastIndexOf('/');
        return slash < 0 ? path : path.Substring(slash + 1);
    }

    static string Changes(Dictionary<string, string> before, Dictionary<string, string> after)
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pair in after)
        {
            string old;
            bool isText = pair.Key.EndsWith(" text");
            if (before.TryGetValue(pair.Key, out old) ? old != pair.Value : isText || before.ContainsKey(ParentOf(pair.Key)))
            {
                lines.Add(isText ? ShortName(pair.Key) + ": " + pair.Value.Replace("\n", " | ") : ShortName(pair.Key) + " " + pair.Value);
            }
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < lines.Count && i < MaxPrintedChanges; i++)
        {
            sb.AppendLine("  " + lines[i]);
        }
        if (lines.Count > MaxPrintedChanges) sb.AppendLine("  ... and " + (lines.Count - MaxPrintedChanges) + " more");
        return sb.ToString();
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        GameHost.Boot();
        Console.Write(GameHost.Command("wait 0.5"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(GameHost.Command(line));
            if (Application.isQuitRequested) break;
        }
    }
}
