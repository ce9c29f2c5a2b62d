/*
 * Plays a parry animation and an optional effect, each lasting the skill's lifeTime, then clears
 * the animation bool in Release.
 */
using UnityEngine;

public class CommandParry : CommandBase {
	public DBC_SKILL_CFG parrySkill;
	public DBC_PARTICLE SkillParticle;
	
	public CommandParry(DBC_SKILL_CFG skill, Character me) : base(me) {
		parrySkill = skill;
		SkillParticle = skill.GetParticle();
	}
	
	public override void Init () { 
		startTime = TimeSystem.Instance.GetTimeNow();
		Me.Animator.SetBool(parrySkill.aniName, true);
        if (SkillParticle != null)
        {
            // The effect is given the same lifetime as the command.
            GameGoManager.Instance.GenerateEffect(SkillParticle.particle1Name, Me.transform, Vector3.zero, parrySkill.lifeTime);
        }
	}
	
	public override void Tick () { 
		if(TimeSystem.Instance.GetTimeNow() - startTime >= parrySkill.lifeTime) {
			Finish = true;
		}
	}
	
	public override void Release() {
		Me.Animator.SetBool(parrySkill.aniName, false);
	}
}
