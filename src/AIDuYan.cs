/*
 * AI for a monster that summons puppets once, below 40% HP, and otherwise alternates between
 * acting and circling. A call that starts a skill leaves currentSkill set. The next call then
 * clears it and returns a short rotation around the target instead of a new action. A move leaves
 * currentSkill null, so the following call decides again. Skill rows and the puppet id are shifted
 * by the difficulty level.
 */
using UnityEngine;
using DBSystem;


public class AIDuYan :AIBase {
	DBC_SKILL_CFG attack;
	DBC_SKILL_CFG skillSwap;
	DBC_SKILL_CFG skillChase;
	DBC_SKILL_CFG skillCall;

	DBC_SKILL_CFG currentSkill;

	
	/// <summary>
	/// One-shot flag: it stays true for the life of this AI object, so the summon happens at most
	/// once.
	/// </summary>
	bool Hp40Percent;
	int callPuppetId;	
	
	public AIDuYan() : base(){
		DBC.COMMON_DBC data = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);
		attack = data.Search_Index_EQU<DBC_SKILL_CFG>(644 + LevelManager.Instance.CurrentLevelHard - 1);
		skillSwap = data.Search_Index_EQU<DBC_SKILL_CFG>(647 + LevelManager.Instance.CurrentLevelHard - 1);
		skillChase = data.Search_Index_EQU<DBC_SKILL_CFG>(650 + LevelManager.Instance.CurrentLevelHard - 1);
		skillCall = data.Search_Index_EQU<DBC_SKILL_CFG>(653);
		// Difficulty level 1 uses puppet id 48, and each higher level adds one.
		callPuppetId = 48 + LevelManager.Instance.CurrentLevelHard - 1;
    }

	public override CommandBase NextCommand(Character monster) {
		Monster me = (monster as Monster);
		if (me == null)
			return null;
		
		Character target = me.GetTarget();
		if (target == null)
			return null;
		Vector3 direction = target.getRealPosition() - me.getRealPosition();
		float distance = direction.magnitude;
		direction.Normalize();
		
		float moveDistance = 0f;
		float currentRate = me.GetCurrHpPer();
		
		// Checked before the alternation, so the summon can interrupt the pending rotation turn.
		if (currentRate < 0.4f && !Hp40Percent) {
			Hp40Percent = true;
			CallPuppet command = new CallPuppet(skillCall, me, callPuppetId, 0.5f, AttackTargetType.PLAYER);
			return command;
		} 
		
		float extraRate = (LevelManager.Instance.CurrentLevelHard - 1) * 0.1f;
		
		if (currentSkill == null) {
			
			if (currentRate < 0.6f) {
				// Chase is picked only when the target is beyond the swap range but within the
				// chase range. This branch applies only below 60% HP.
				if (distance < skillChase.range && distance > skillSwap.range) {
					currentSkill = skillChase;
				}else if (distance < skillSwap.range && Utility.Probability(0.3f + extraRate)) {                   
					currentSkill = skillSwap;
				} else if (distance < attack.range){
					currentSkill = attack;
				} else {
					moveDistance = attack.range;                    
				}
			} else if (currentRate < 0.8f) {
				
				if (distance < skillSwap.range && Utility.Probability(0.3f + extraRate)) {
					currentSkill = skillSwap;
				} else if (distance < attack.range) {
					currentSkill = attack;
				} else {
					moveDistance = attack.range;
				}
			} else if (distance < attack.range) {
				currentSkill = attack;
			} else {
				moveDistance = attack.range;
			}
		} else {
			// The rotation turn comes right after a skill. Its random angle is accumulated by
			// CommandRotationWith as radians of arc around the target.
			currentSkill = null;
			CommandRotationWith rotateCommand = new CommandRotationWith(me, target, Random.Range(0.1f, 0.5f));
			return rotateCommand;
		}
		
		if (currentSkill != null) {
			CommandSkill command = new CommandSkill(currentSkill, me);
			return command;
		} else {
			CommandBase command = new CommandMove(me, moveDistance - 0.1f);
			return command;
		}
	}
}
