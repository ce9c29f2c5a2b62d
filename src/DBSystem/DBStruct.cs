// Struct-definitions of databases
using System;
using DBSystem;
using UnityEngine;

/// <summary>
/// Declares which configuration tables get loaded. Each entry in s_dbToLoad pairs a DataBaseStruct value
/// (cast to int), the record class whose instances hold one row, and a path under a Resources
/// folder. GetResources turns such a path into raw text. The record classes below this class keep
/// their field names in step with the keys in the sample rows in the comments.
/// </summary>
public class DBStruct
{
    // Database loading define list
    public static _DATABASE_DEFINE[] s_dbToLoad = new _DATABASE_DEFINE[]
    {
        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_LEVEL_CFG,
            typeof(DBC_LEVEL_CFG), "Config/LevelConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_MONSTER_CFG,
            typeof(DBC_MONSTER_CFG), "Config/MonsterConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_SKILL_CFG,
            typeof(DBC_SKILL_CFG), "Config/SkillConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_CAMERA_CFG,
            typeof(DBC_CAMERA_CFG), "Config/CameraConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_BUFF_CFG,
            typeof(DBC_BUFF_CFG), "Config/BuffConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_SCENE_CONFIG,
            typeof(DBC_SCENE_CONFIG), "Config/SceneConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_PlayerLevelConfig,
            typeof(DBC_PlayerLevelConfig), "Config/PlayerLevelConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_PLAYER_ATTRIBUTE_CONFIG,
            typeof(DBC_PLAYER_ATTRIBUTE_CONFIG), "Config/PlayerAttribute"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_Animation_config,
            typeof(DBC_Animation_config), "Config/AnimationConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_PARTICLE,
            typeof(DBC_PARTICLE), "Config/ParticleCfg"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_WEAPON,
            typeof(DBC_WEAPON), "Config/WeaponCfg"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_STONE,
            typeof(DBC_STONE), "Config/StoneCfg"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_LEVEL_LIST,
            typeof(DBC_LEVEL_LIST), "Config/LevelListConfig"),

        new _DATABASE_DEFINE((int)DataBaseStruct._DBC_PRELOAD,
            typeof(DBC_PRELOAD), "Config/PreLoadCfg"),
    };

    /// <summary>
    /// Looks the asset up with Resources.Load. If the path finds nothing, or the asset is not a
    /// TextAsset, the as cast gives null and the method returns string.Empty. So a caller cannot
    /// tell a missing file from an empty one.
    /// </summary>
    public static string GetResources(string fileName)
    {
        UnityEngine.Object obj = Resources.Load(fileName);
        TextAsset text = obj as TextAsset;
        if (null != text)
        {
            return text.text;
        }

        return string.Empty;
    }
    
};

namespace DBSystem
{
    /// <summary>
    /// Describes one table to load. The type stays a plain struct, so copying an array element
    /// copies all three fields.
    /// </summary>
    public struct _DATABASE_DEFINE
    {
        /// <summary>
        /// Stores the DataBaseStruct value as an int, as each entry in s_dbToLoad casts it before passing
        /// it in.
        /// </summary>
        public int StructEnum;
		public Type StructType;
		/// <summary>
		/// Holds a Resources path with no file extension, such as "Config/LevelConfig", in the form
		/// GetResources expects.
		/// </summary>
		public string FileName;

		public _DATABASE_DEFINE(int StructEnum, Type StructType, string FileName)
		{
			this.StructEnum = StructEnum;
			this.StructType = StructType;
			this.FileName = FileName;
		}
    };
}
/*******************************XML数据库***********************/
//关卡配置
//{id:0,levelId:20001,hardType:0,waveId:1,waveTime:3000,enemyId:3,posIndex:1,num:2}
public class DBC_LEVEL_CFG
{
    public int id;
    public int levelId;
    public int hardType;
    public int waveId;
    public int waveTime;
    /// <summary>
    /// In the sample rows, enemyId 3 here matches id 3 of the sample monster row below.
    /// </summary>
    public int enemyId;
    public int posIndex;
    public int num;
}

public class DBC_LEVEL_LIST
{
    public int id;
    /// <summary>
    /// Holds a scene name and description as text, while sceneId and sceneHard keep the numeric
    /// keys.
    /// </summary>
    public string dicSceneName;
    public string dicSceneDesc;
    public string scenePic;
    public int sceneId;
    public int sceneHard;
}

//怪物配置
//{id:3,name:"野蛮人",prefabPath:"3UCH_Monsters/Prefabs/Creature3dUI_yemanren_dao",attackMove:"101",idleMove:"102",beHitMove:"103",deadMove:"104",transformLength:0.6,transformSpeed:8.0,deadModel:"Mods/5UCH_Effectsfile/Prefabs/EffectModel_yemanren_diaocheng",hp:1000,mp:100,physicsDefence:0.1,magicDefence:0.1,missRate:50,moveSpeed:0.04,beHitTime:1.2,aiIndex:1,skill1:0,skill2:0,skillSpecial:1},
public class DBC_MONSTER_CFG
{
    public int id;
    public string name;
    public string prefabPath;
    public string deadModel;

    public int hp;
    public int mp;
    public float physicsDefence;
    public float magicDefence;
    public float missRate;
    public float moveSpeed;
    public float beHitTime;
    /// <summary>
    /// The sample monster row gives aiIndex 1. This class has no field linking it to DBC_AI_CFG.
    /// </summary>
    public int aiIndex;
    public int skill1;
    public int skill2;
    public int skillSpecial;
    public int blood;

    //为 1时 有时才，为0时，没有 此功能
    public int immuneBetray;

    public int exp;

    public float goldProbability; // 金币出现率 范围 0 - 1
    /// <summary>
    /// A row is expected to keep goldNumMin no greater than goldNumMax.
    /// </summary>
    public int goldNumMin;        // 金币数量最少 
    public int goldNumMax;        // 金币数量最多
    public float weaponProbability; // 武器出现率 范围 0 - 1
};

public class DBC_AI_CFG
{
    public int id;
    public string name;
    /// <summary>
    /// One int carries several modes, from 0 (never walks toward the player) to 4 (walks a while,
    /// then stops).
    /// </summary>
    public int attack;  // 进攻 0,不主动走向玩家 1，朝玩家走去，2，停 3走，4，走一段时间再停
    public int help;    // 协助 0，不协助，1，会协助
    public int suicide; // 自杀 0.不会自杀 1，会自杀
    public int defence; // 防守 0 不会防守，1，会在出生点前站着，2，会接近出生点前
    public int specialLogic;
};
