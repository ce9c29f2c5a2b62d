/*
 * Turns nearby enemy monsters into minions of the caster. Init runs the base skill and, if it did
 * not finish at once, betray gathers the monsters within range, sorts them nearest first and
 * converts up to skillInfo.number of those that are not immune.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterCompare : IComparer<Monster> {
    /// <summary>
    /// Orders by squared distance to the current player, not to the caster; squaring keeps the
    /// order and skips a square root.
    /// </summary>
    public int Compare(Monster a, Monster b) {
        float adist = (a.getRealPosition() - PlayerManager.Instance.CurrentPlayer.getRealPosition()).sqrMagnitude;
        float bdist = (b.getRealPosition() - PlayerManager.Instance.CurrentPlayer.getRealPosition()).sqrMagnitude;

        if (adist < bdist) {
            return -1;
        } else if (adist > bdist) {
            return 1;
        } else {
            return 0;
        }
    }
}
public class BetrayCommand:CommandSkill {
    float betrayRange;
	public BetrayCommand(DBC_SKILL_CFG skill, Character me, float range):base(skill,me) {
        this.betrayRange = range;
        
    }

    public override void Init() {
        base.Init();
        if (!this.Finish) {
            this.betray();
        }
        
    }

    void betray() {
        List<Monster> allWithinMonsters = MonsterGenerator.Instance.getRangeMonster(this.Me.transform.position, betrayRange);
        allWithinMonsters.Sort(new MonsterCompare());
        int BetrayCount = this.skillInfo.number;
        if (BetrayCount <= 0) {
            return;
        }
        
        List<Monster> puppets = MonsterGenerator.Instance.getPuppets(this.Me);

        // Immune monsters are skipped without using up the count. With number 2 and monsters at 3,
        // 5 and 7 units, the middle one immune, the first and third are turned.
        foreach (Monster m in allWithinMonsters) {
            if (m.MonsterConfig.immuneBetray == 0) {
                m.AttackTarget = AttackTargetType.MONSTER;
                m.PuppetOwner = this.Me;
                m.Betrayed = true;
                m.MonsterConfig.magicDefence /= 2;
                m.MonsterConfig.physicsDefence /= 2;
                BetrayCount--;

                if (BetrayCount <= 0) {
                    break;
                }
            }
            
        }

       
        
    }
}
