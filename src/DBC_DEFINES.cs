public enum SlotIndex
{
    SlotOne,
    SlotTwo,
    SlotThree,
    SlotFour,
}

public enum StoneType
{
    Closed = -1,	//未开放
    Empty = 0,		//空槽
    StoneOne = 1,	//宝石1
    StoneTwo = 2,	//宝石2
    StoneThree = 3,	//宝石3
    StoneFour = 4,	//宝石4
}

public enum DataBaseStruct
{
    _DBC_LEVEL_CFG,                //关卡配置表
    _DBC_MONSTER_CFG,              //怪物配置表
    _DBC_AI_CFG,                    //AI配置表
    _DBC_SKILL_CFG,                 //技能配置性
    _DBC_CAMERA_CFG,                //摄像机行为配置
    _DBC_BUFF_CFG,                  //加成状态配置
    _DBC_SCENE_CONFIG,              //场景参数配置
    _DBC_PlayerLevelConfig,         //玩家等级表
    _DBC_PLAYER_ATTRIBUTE_CONFIG,   //玩家属性表
    _DBC_Animation_config,            //动画配置表
    _DBC_PARTICLE,
    _DBC_WEAPON,
    _DBC_STONE,
    _DBC_LEVEL_LIST,
    _DBC_PRELOAD,
};
