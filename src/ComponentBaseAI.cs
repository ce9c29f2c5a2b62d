/*
 * Defines the contract every enemy AI fulfils (given the character, return its next command or
 * null) and a general attacker that alternates between acting and briefly turning toward its
 * target. The attacker keeps a chosen skill across calls until the target is in range, moving
 * toward that range meanwhile, and sometimes swaps in the monster's special skill.
 */
using System;
using UnityEngine;

public abstract class AIBase
{
    /// <summary>
    /// Asked for a command whenever nothing is running; a null result leaves the character without
    /// a command until it is asked again.
    /// </summary>
    public abstract CommandBase NextCommand(Character me);
}

/// <summary>
/// 攻击型 AI
/// </summary>
public class AIAttack : AIBase
{
    /// <summary>
    /// Health fraction lost since the special skill was last picked that forces it again: falling
    /// from 1.0 to 0.7 is a 0.3 drop, above 0.25.
    /// </summary>
    const float specialSkillHpPercent = 0.25f;

    bool lastCommandAttack = false;
    float lastHPPercent = 1f;


    DBC_SKILL_CFG currentSkill;

    public AIAttack()
    {
    }

    public override CommandBase NextCommand(Character me)
    {
        // check skill list
        if (me.allSkills.Count == 0)
        {
            LogManager.LogWarning("怪物没有技能");
            return null;
        }

        Character targetChar = me.GetTarget();
        // 没有攻击目标，IDLE
        if (targetChar == null || targetChar.IsDead())
        {
            return Utility.getMonsterIdleCommand(me);
        }

        // 如果上一个指令是攻击类，则朝向target 一会
        if (lastCommandAttack)
        {
            lastCommandAttack = false;
            return new CommandRotationWith(me, targetChar, UnityEngine.Random.Range(0.2f, 0.5f));
        }

        float distance;
        Vector3 disVec = (targetChar.getRealPosition() - me.getRealPosition());
        distance = disVec.magnitude;
        disVec.Normalize();

        // 如果没有设定，随机选择技能
        Monster monster = (Monster)me;
        // The skill is cleared only once it is actually issued, so a monster still out of range
        // keeps the same skill through its move commands.
        if (currentSkill == null)
        {
            DBC_SKILL_CFG skillRandom = monster.getRandomSkill();
            float hpPercent = monster.GetCurrHpPer();
            if (monster.SkillSpecial != null)
            {
                // Either path updates lastHPPercent, so the drop is always measured from the last
                // time the special skill was picked.
                if (lastHPPercent - hpPercent > specialSkillHpPercent || Utility.Probability(0.1f))
                {
                    // 释放 特殊技能 
                    lastHPPercent = hpPercent;
                    skillRandom = monster.SkillSpecial;
                }
            }
            // 加入到 currentSkill 维持到攻击
            currentSkill = skillRandom;
        }

        if (currentSkill == null)
        {
            return null;
        }

        if (distance < currentSkill.range)
        {
            lastCommandAttack = true;
            var command = new CommandSkill(currentSkill, me);
            currentSkill = null;
            return command;
        }
        else
        {
            // Passes 0.1 less than the range (range 3 gives 2.9), leaving a margin for the strict
            // less-than test above.
            return new CommandMove(me, currentSkill.range - 0.1f);
        }
    }
}

/// <summary>
/// 站桩攻击型
/// </summary>
public class AIDefence : AIBase
{
    public int EnableRandom
    {
        get;
        set;
    }

    public AIDefence()
        : base()
    {

    }

    /// <summary>
    /// Always null, so a character with this AI gets no automatic commands.
    /// </summary>
    public override CommandBase NextCommand(Character me)
    {
        return null;
    }
}
