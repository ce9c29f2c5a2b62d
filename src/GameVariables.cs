/*
 * Enumerations for overall game state, the three player classes and skill categories.
 */
using UnityEngine;


public enum GameStats
{
    RUN,
    PAUSE,
    MENU,
    EXIT,
    EMPTY,
}

public enum PlayerType
{
    WARRIOR,
    WIZARD,
    SUMMONER,
}

public enum SkillType
{
    Attack,     //攻击
    Help,       //辅助
    Suicide,    //自杀
    Defence,    //防御
}
