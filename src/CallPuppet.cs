/*
 * Summons a set of minions for the caster partway through a skill. Tick counts the time since the
 * skill started and, once it passes callTime, summons exactly once, unless Init found the skill
 * already finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallPuppet : CommandSkill {
    int npcID;
    AttackTargetType attackType;
    float callTime;

    float timeElapsed;
    bool hasCallPuppet;

    bool enablePuppet=true;

    string puppetParticle = "zhs_zhao_huan";

    public CallPuppet(DBC_SKILL_CFG skill, Character me, int npcID, float callTime, AttackTargetType attackTargetType):base(skill, me) {
        this.npcID = npcID;
        this.attackType = attackTargetType;
        this.callTime = callTime;
    }
    public override void Init() {
        base.Init();
        if (this.Finish) {
            this.enablePuppet = false;
        }

    }
    public override void Tick() {
        base.Tick();
        if (timeElapsed > callTime && !hasCallPuppet) {
            this.hasCallPuppet = true;
            if (this.enablePuppet) {

                this.generatePuppet();
            }
        }

        // Time is added after the check, so the first tick always sees zero.
        this.timeElapsed += TimeSystem.Instance.GetDeltaTime();
    }

    public override void Release() {
        base.Release();
    }

    void generatePuppet() {
        // Existing puppets of the caster are destroyed first, except betrayed ones, which survive
        // a recast.
        List<Monster> processMonster = MonsterGenerator.Instance.getPuppets(this.Me);
        foreach (Monster m in processMonster) {
            if (!m.Betrayed) m.Destroy();
        }


        float MaxRadius = 2;
        // Spawns skillInfo.number minions, each offset from the caster by a random horizontal
        // direction scaled by 2.
        for (int i = 0; i < this.skillInfo.number; i++) {
            Vector3 delta = Utility.getRandomHorizonDir();
            Vector3 newPos = this.Me.transform.position + delta * MaxRadius;
            Monster monster = MonsterGenerator.Instance.newNPC(npcID, newPos, this.attackType);
            monster.PuppetOwner = this.Me;

        }
    }
}
