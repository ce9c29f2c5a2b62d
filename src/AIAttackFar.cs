/*
 * Drives a ranged enemy that picks a random skill on every call and tries to stand about that
 * skill's range from its target. Within 1 unit of that range it casts. When too far, it moves to a
 * point on that ring around the target. When too close, it moves to the same ring and then casts
 * on the next call whatever the distance. After casting it usually turns toward the target, unless
 * its attack target type is the tower.
 */
using System;
using UnityEngine;

/// <summary>
/// 远程 AI
/// </summary>
public class AIAttackFar : AIBase
{
    bool lastCommandMove = false;
    bool lastCommandAttack = false;

    public AIAttackFar()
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

        // 如果上一个指令是攻击类，则概率朝向target 一会
        Monster monster = (Monster)me;

        // The 70% roll means a cast sometimes follows a cast directly, with no turn between.
        if (lastCommandAttack && Utility.Probability(0.7f) && monster.AttackTarget != AttackTargetType.TOWER)
        {
            lastCommandAttack = false;
            return new CommandRotationWith(me, targetChar, UnityEngine.Random.Range(0.5f, 2f));
        }

        float skillRange;
        // 如果没有设定，随机选择技能
        DBC_SKILL_CFG skillRandom = monster.getRandomSkill();
        // A new skill is drawn on every call, so the range being approached can change between
        // moves.
        skillRange = skillRandom.range;

        UnityEngine.Vector3 disVec = (targetChar.getRealPosition() - me.getRealPosition());
        float distance = disVec.magnitude;
        disVec.Normalize();

        // 目标位置 -距离差，大于0，向前，小于0 向后
        float distanceOffset = distance - skillRange;
        // With range 6, distance 6.5 casts, 8 moves in and 4 backs off; an offset of exactly 1
        // fails both tests and takes the back-off branch.
        if (UnityEngine.Mathf.Abs(distanceOffset) < 1 || lastCommandMove)
        {
            // 释放技能
            lastCommandMove = false;
            lastCommandAttack = true;
            return new CommandSkill(skillRandom, me);
        }
        else if (distanceOffset > 1)
        {
            // 前进
            return moveToRandomPos(me, skillRange, disVec, targetChar);
        }
        else
        {
            // 定位转弯
            lastCommandMove = true;
            return moveToRandomPos(me, skillRange, disVec, targetChar);
        }
    }

    /// <summary>
    /// 在可攻击范围内 左右随机 角度随机
    /// </summary>
    private CommandBase moveToRandomPos(Character me, float skillRange, UnityEngine.Vector3 disVec, Character targetChar)
    {
        // The target point lies skillRange from the target on this enemy's side, turned a random
        // angle of up to 15 degrees either way about the vertical; disVec must already be
        // normalized.
        UnityEngine.Quaternion rotation =  UnityEngine.Quaternion.AngleAxis(UnityEngine.Random.Range(-15f, 15f), UnityEngine.Vector3.up);
        UnityEngine.Vector3 pos01 = -disVec * skillRange;
        // 左右 偏移30度
        UnityEngine.Vector3 pos02 = rotation * pos01;
        // target 实时坐标
        UnityEngine.Vector3 targetPos = targetChar.getRealPosition() + pos02;
        var moveAdvance = new CommandMoveTo(me, targetPos);
        return moveAdvance;
    }
}
