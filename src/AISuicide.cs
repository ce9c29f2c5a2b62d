/*
 * Drives an enemy that fights until its health falls below a tenth, then sets its health to 1 and
 * casts a fixed self-destruct skill. Between actions it turns toward its target. Otherwise it uses
 * the first of its skills whose range covers the target, or moves toward the largest range it has
 * seen.
 */
using System;
using UnityEngine;

/// <summary>
/// 自爆型 AI
/// </summary>
public class AISuicide : AIBase
{
    public AISuicide()
        : base()
    {
        DBC.COMMON_DBC skillDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);

        // 自爆技能
        skillSuicide = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(208);

        // 普通普攻
        skillAttack = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(120);
    }

    public override CommandBase NextCommand(Character monster)
    {
        Monster me = monster as Monster;
        if (me == null)
        {
            return null;
        }

        Character targetChar = me.GetTarget();
        // 没有攻击目标，IDLE
        if (targetChar == null || targetChar.IsDead())
        {
            return Utility.getMonsterIdleCommand(me);
        }

        // 血量 低于10%自爆
        if (me.GetCurrHpPer() < 0.1f)
        {
            me.CurrentHP = 1; // 剩下最后一滴血 发动自爆技能
            lastHpPer01 = me.GetCurrHpPer();
            return new CommandSkill(skillSuicide, me);
        }

        // 如果上一个指令是攻击类，则朝向target 一会
        if (lastCommandAttack)
        {
            lastCommandAttack = false;
            return new CommandRotationWith(me, targetChar, UnityEngine.Random.Range(0.2f, 1f));
        }

        float distance;
        distance = me.CalcTargetDistance();

        float nextMoveTargetPos = 0;
        // Skills are tried in list order and the first one in range is used. With ranges 2 and 5
        // at distance 4, the first only raises the move target to 2 and the second is cast.
        foreach (var skill in me.allSkills)
        {
            if (distance <= skill.range)
            {
                // 距离内可攻击
                lastCommandAttack = true;
                return new CommandSkill(skill, me);
            }
            else
            {
                nextMoveTargetPos = nextMoveTargetPos < skill.range ? skill.range : nextMoveTargetPos;
            }
        }
        // Reached only when no skill is in range; with an empty skill list the move target stays
        // 0.
        return new CommandMove(me, nextMoveTargetPos);
    }
    DBC_SKILL_CFG skillAttack;
    /// <summary>
    /// Both skills are looked up by fixed index, independent of difficulty.
    /// </summary>
    DBC_SKILL_CFG skillSuicide;

    bool lastCommandAttack = false;
    float lastHpPer01 = 1f;
}
