/*
 * Drives a melee enemy. After an attack it usually turns toward its target. If it was hit within
 * the last second and the target is in 1-unit reach, it may defend. Otherwise it uses its first
 * skill when in reach or, if it has a second skill, a longer attack limited to once every 3
 * seconds, and when neither applies it moves toward a skill's range. Times come from TimeSystem,
 * and lastFarAttackTime is the only cooldown state.
 */
using System;
using UnityEngine;

/// <summary>
/// 近战 AI
/// </summary>
public class AIAttackNear : AIBase
{
    /// <summary>
    /// Starts at 0, so the first second-skill use waits only while TimeSystem's clock still reads 3
    /// or less.
    /// </summary>
    float lastFarAttackTime;
    bool lastCommandAttack = false;

    public AIAttackNear()
        : base()
    {
    }

    public override CommandBase NextCommand(Character me)
    {
        Character targetChar = me.GetTarget();
        // 没有攻击目标，IDLE
        if (targetChar == null || targetChar.IsDead())
        {
            return Utility.getMonsterIdleCommand(me);
        }

        Monster monster = me as Monster;
        if (monster == null)
        {
            return null;
        }

        // 如果上一个指令是攻击类，则概率朝向target 一会
        if (lastCommandAttack && Utility.Probability(0.7f))
        {
            lastCommandAttack = false;
            return new CommandRotationWith(me, targetChar, UnityEngine.Random.Range(0.2f, 0.7f));
        }

        // 如果 1 米内且刚被击中，30% 概率防御
        if (monster.CheckAttackAble(1) &&
            TimeSystem.Instance.GetTimeNow() - monster.LastBeHitTime < 1.0f &&
            Utility.Probability(0.3f))
        {
            // The 30% roll is made on every call that meets both conditions, so defence is not
            // guaranteed after a hit.
            return new CommandDefence(me, 3f);
        }

        // 如果技能 距离内
        if (monster.CheckAttackAble(monster.Skill1.range))
        {
            lastCommandAttack = true;
            return new CommandSkill(monster.Skill1, me);
        }

        // Skill1 is tested first, so Skill2 is considered only when the target is beyond Skill1's
        // reach.
        if (monster.Skill2 != null)
        {
            // 不在小技能范围内
            if (monster.CheckAttackAble(monster.Skill2.range))
            {
                // 冷却 3 秒后冲向大技能
                if (TimeSystem.Instance.GetTimeNow() - lastFarAttackTime > 3f)
                {
                    lastCommandAttack = true;
                    // Turns to the target at once so the second skill is aimed as it is issued.
                    me.FaceTo(me.GetTarget().getRealPosition());
                    lastFarAttackTime = TimeSystem.Instance.GetTimeNow();
                    return new CommandSkill(monster.Skill2, me);
                }
                else
                {
                    // During the cooldown it closes to Skill1 range instead.
                    return new CommandMove(me, monster.Skill1.range);
                }
            }
            else
            {
                float forwardPos = monster.CheckAttackAble(monster.Skill2.range) ? monster.Skill2.range : monster.Skill1.range;
                // 不能攻击，移动到能攻击
                return new CommandMove(me, monster.Skill2.range);
            }
        }
        else
        {
            // Without a second skill it always moves toward Skill1 range.
            float forwardPos = monster.Skill1.range;
            return new CommandMove(me, forwardPos);
        }
    }
}
