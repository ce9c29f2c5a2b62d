/*
 * Drives a boss that summons puppets once when its health first drops below 60% and once when it
 * drops below 30%, and otherwise alternates between acting and turning toward its target. A health
 * drop of more than 8% since the last spell picks one of two spells at even odds. Failing that, it
 * uses its melee attack when in reach or moves toward melee range. Three of the four skills are
 * looked up with an offset for the current level difficulty.
 */
using System;
using UnityEngine;

/// <summary>
/// BOSS 死祖 AI
/// </summary>
public class AIBossSiZu : AIBase
{
    private const int puppetId = 66;
    DBC_SKILL_CFG skillAttack;
    DBC_SKILL_CFG skillSkill01;
    DBC_SKILL_CFG skillSkill02;
    DBC_SKILL_CFG skillZhendi;

    DBC_SKILL_CFG currentSkill;

    // 阈值
    bool Hp60Percent = false;
    /// <summary>
    /// Each threshold flag is set once and never cleared, so each summon happens at most once per
    /// AI instance.
    /// </summary>
    bool Hp30Percent = false;

    /// <summary>
    /// Health fraction when a spell was last chosen, the baseline for detecting a drop beyond 0.08.
    /// </summary>
    float lastHpPercent = 1f;

    public AIBossSiZu()
    {
        DBC.COMMON_DBC skillDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);

        // 普通普攻 近身
        skillAttack = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(201 + LevelManager.Instance.CurrentLevelHard - 1);

        // 死祖 技能
        skillSkill01 = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(204 + LevelManager.Instance.CurrentLevelHard - 1);

        // 召唤技能
        skillSkill02 = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(207);

        // 针刺
        skillZhendi = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(211 + LevelManager.Instance.CurrentLevelHard - 1);
    }

    public override CommandBase NextCommand(Character monster)
    {
        Monster me = monster as Monster;
        if (me == null)
        {
            return null;
        }

        Character targetChar = me.GetTarget();
        if (targetChar == null)
        {
            return null;
        }

        UnityEngine.Vector3 disVec = (targetChar.getRealPosition() - me.getRealPosition());
        float distance = disVec.magnitude;
        disVec.Normalize();

        float forwardPos = 0;

        // 如果已经 小于 60% 血量则召唤傀儡
        float hpPercent = me.GetCurrHpPer();
        // The checks run in order, so a boss that falls from above 60% straight below 30% summons
        // on this call and again on the next.
        if (hpPercent < 0.6f && Hp60Percent == false)
        {
            Hp60Percent = true;
            return new CallPuppet(skillSkill02, me, puppetId, 0f, AttackTargetType.PLAYER);
        }
        else if (hpPercent < 0.3f && Hp30Percent == false)
        {
            Hp30Percent = true;
            return new CallPuppet(skillSkill02, me, puppetId, 0f, AttackTargetType.PLAYER);
        }
        else
        {
            // 如果没有设定，随机选择技能
            if (currentSkill == null)
            {
                // For example, a baseline of 1.0 and current health of 0.9 is a 0.1 drop, above
                // 0.08, so a spell is chosen and the baseline becomes 0.9.
                if ((lastHpPercent - hpPercent) > 0.08f)
                {
                    lastHpPercent = hpPercent;
                    // 精神能量 1
                    if (Utility.Probability(0.5f))
                    {
                        currentSkill = skillSkill01;
                    }
                    else // 精神能量 2
                    {
                        currentSkill = skillZhendi;
                    }
                }
                else if (distance <= skillAttack.range)
                {
                    currentSkill = skillAttack;
                }
                else
                {
                    forwardPos = skillAttack.range;
                }
            }
            else
            {
                // A skill still set here was issued on the previous call, so this call clears it
                // and turns instead; calls therefore alternate between action and turn.
                currentSkill = null;
                // 转身面向目标
                return new CommandRotationWith(me, targetChar, UnityEngine.Random.Range(0.5f, 1f));
            }
        }


        if (currentSkill != null)
        {
            return new CommandSkill(currentSkill, me);
        }
        else
        {
            // Reached only when the target is out of melee reach, so forwardPos holds the melee
            // range and the move target lies 0.1 inside it.
            return new CommandMove(me, forwardPos - 0.1f);
        }
    }
}
