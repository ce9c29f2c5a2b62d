/*
 * Drives an enemy that closes in on its target, starts a one-second cast once within 2 units, then
 * spawns its skill particle with a spell component and destroys itself one second later. Progress
 * is held in two timer pairs on real time since startup. A zero countdown means that phase has not
 * started, so each call checks the death timer first, then the cast timer, then distance. The
 * skill is looked up once, at construction, from the current level difficulty.
 */
using UnityEngine;

/// <summary>
/// 死神 AI
/// 距离达到2米时开始施法
/// 施法后倒计时结束时自毁
/// </summary>
public class AIBossSuicide : AIBase
{
    DBC_SKILL_CFG skillSuicide;
    DBC_PARTICLE SkillParticle;

    float deadCountdown;
    float deadStartTime;

    float spellCountdown;
    float spellStartTime;

    public AIBossSuicide()
    {
        DBC.COMMON_DBC skillDBC = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);
        // The index moves one entry per difficulty level: difficulty 1 uses 208 and difficulty 3
        // uses 210.
        skillSuicide = skillDBC.Search_Index_EQU<DBC_SKILL_CFG>(208 + LevelManager.Instance.CurrentLevelHard - 1);

        if (skillSuicide != null)
        {
            SkillParticle = skillSuicide.GetParticle();
        }
    }

    public override CommandBase NextCommand(Character monster)
    {
        Monster me = monster as Monster;
        if (me == null)
        {
            return null;
        }

        // A non-zero death countdown means the spell was already released; later calls only wait
        // and return null until a second has passed.
        if (deadCountdown != 0)
        {
            // 已经开始倒计时
            if (Time.realtimeSinceStartup - deadStartTime >= deadCountdown)
            {
                // Die
                monster.OnDamage(10000f);
                monster.Destroy();
            }
            return null;
        }

        Character targetChar = me.GetTarget();
        if (targetChar == null)
        {
            return null;
        }

        UnityEngine.Vector3 disVec = (targetChar.getRealPosition() - me.getRealPosition());
        float distance = disVec.magnitude;

        // 延迟过程
        if (spellCountdown != 0)
        {
            // While the cast delay runs, calls fall through to return null. Once it elapses, the
            // particle is placed 0.1 above the monster and given a SkillSpell with skill and
            // owner. If no particle comes back, only the spell is skipped and the death timer
            // still starts.
            if (Time.realtimeSinceStartup - spellStartTime >= spellCountdown)
            {
                // 放技能
                var go = GameGoManager.Instance.GetParticleByName(SkillParticle.particle1Name);
                if (go != null)
                {
                    go.transform.position = monster.getRealPosition() + new Vector3(0, 0.1f, 0);
                    go.transform.rotation = Quaternion.identity;
                    go.SetActive(true);
                    var spell = go.addComponent<SkillSpell>();
                    spell.SkillCfg = skillSuicide;
                    spell.Owner = me;
                }

                // 倒计时结束自动自毁
                deadCountdown = 1.0f;
                deadStartTime = Time.realtimeSinceStartup;
            }
        }
        else
        {
            // 距离判断
            if (distance <= 2f)
            {
                spellCountdown = 1.0f;
                spellStartTime = Time.realtimeSinceStartup;
                return null;
            }

            // Asks to move with 1.5, which lies inside the 2-unit cast trigger.
            return new CommandMove(me, 1.5f);
        }

        return null;
    }
}
