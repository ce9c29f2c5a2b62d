/// <summary>
/// Enumerations for attack target kinds, buff kinds with explicit spaced values, and UI tip kinds.
/// </summary>
public enum AttackTargetType
{
    NULL,
    PLAYER,
    TOWER,
    MONSTER
}

public enum BuffType
{
    ATN = 10,
    DEF = 15,
    INT = 20,
    RES = 25,
    SuckBlood = 30,
    SuckMana = 35,
}

public enum UITipType
{
    UITIP_CHANGE_HERO = 1,
}
