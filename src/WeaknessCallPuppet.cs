/*
 * Pairs a summon that adds a ZhiZhuWeakness component when released with a Weakness command. That
 * command holds the character invincible and in its Huixue animator state until it has no puppets
 * left.
 */
using UnityEngine;

public class WeaknessCallPuppet : CallPuppet {
    public WeaknessCallPuppet(DBC_SKILL_CFG skill, Character me, int npcID, float callTime, AttackTargetType attackTargetType):base(skill,me,npcID,callTime,attackTargetType) {

    }

    public override void Release() {
        base.Release();
        this.Me.gameObject.AddComponent<ZhiZhuWeakness>();
    }
}

public class Weakness : CommandBase {
    public Weakness(Character me) : base(me) {
        
    }

    public override void Init() {
        this.Me.Animator.SetBool("Huixue", true);
        this.Me.Invincible = true;
    }
    public override void Release() {
        this.Me.Animator.SetBool("Huixue", false);
        this.Me.Invincible = false;

    }

    public override void Tick() {
        // Ends as soon as every puppet of this character is gone.
        if (MonsterGenerator.Instance.getPuppets(this.Me).Count == 0) {
            this.Finish = true;
        }
    }
}
