/*
 * AI for a monster that summons puppets at two HP thresholds and otherwise alternates between
 * acting and circling the target. Each summon is guarded by its own one-shot flag. A call that
 * returns a skill leaves currentSkill set, so the next call clears it and returns a short
 * rotation. Skill rows and the puppet id shift with the difficulty level, and the extra rate
 * raises the chance of the swoop and silk branch.
 */
using UnityEngine;
using DBSystem;


public class AIZhiZhu : AIBase {
	DBC_SKILL_CFG attack1;
	DBC_SKILL_CFG attack2;
	DBC_SKILL_CFG skillSwoop;
	DBC_SKILL_CFG skillTuSi;
	DBC_SKILL_CFG skillCall;
	DBC_SKILL_CFG currentSkill;

	int callPuppetId;

    /// <summary>
    /// Each flag is set once, when its summon fires. Hp80Percent is not read by this code.
    /// </summary>
    bool Hp80Percent = false;
    bool Hp60Percent = false;
    bool Hp30Percent = false;

	public AIZhiZhu() : base(){
		DBC.COMMON_DBC data = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);
		attack1 = data.Search_Index_EQU<DBC_SKILL_CFG>(628 + LevelManager.Instance.CurrentLevelHard - 1);
		attack2 = data.Search_Index_EQU<DBC_SKILL_CFG>(631 + LevelManager.Instance.CurrentLevelHard - 1);
		skillSwoop = data.Search_Index_EQU<DBC_SKILL_CFG>(634 + LevelManager.Instance.CurrentLevelHard - 1);
		skillTuSi = data.Search_Index_EQU<DBC_SKILL_CFG>(637 + LevelManager.Instance.CurrentLevelHard - 1);
		skillCall = data.Search_Index_EQU<DBC_SKILL_CFG>(640);
		callPuppetId = 42 + LevelManager.Instance.CurrentLevelHard - 1;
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

        // The 60% check comes first. If HP falls from above 60% straight below 30%, this call
        // makes the normal summon, and the weakness summon follows on a later call once
        // Hp60Percent is set.
        if (currentRate < 0.6f && !Hp60Percent) {
            Hp60Percent = true;
            CallPuppet command = new CallPuppet(skillCall, me, callPuppetId, 1.8f, AttackTargetType.PLAYER);
            return command;
        } else if (currentRate < 0.3f && !Hp30Percent) {
            Hp30Percent = true;
            // Same skill, puppet id and delay as the 60% summon, but a different command type.
            WeaknessCallPuppet command = new WeaknessCallPuppet(skillCall, me, callPuppetId, 1.8f, AttackTargetType.PLAYER);
            return command;
        }

		float extraRate = (LevelManager.Instance.CurrentLevelHard - 1) * 0.1f;

        if (currentSkill == null) {

            // Below 80% HP the ranged branch passes at 30% plus the extra rate and then picks
            // swoop or silk evenly. Above 80% it passes at 25% plus the extra rate and only
            // swoops.
            if (currentRate < 0.8f) {
                if (distance < skillSwoop.range && Utility.Probability(0.3f + extraRate)) {                   
                    currentSkill = Utility.Probability(0.5f) ? skillSwoop : skillTuSi;
                } else if (distance < attack1.range){
                    currentSkill = Utility.Probability(0.5f) ? attack1 : attack2;
                } else {
                    // The move target is the melee range, so the melee test can pass on arrival
                    // even when the swoop roll fails.
                    moveDistance = attack1.range;                    
                }
            } else {
                if (distance < skillSwoop.range && Utility.Probability(0.25f + extraRate)) {
                    currentSkill = skillSwoop;
                } else if (distance < attack1.range) {
                    currentSkill = Utility.Probability(0.5f) ? attack1 : attack2;
                } else {
                    moveDistance = attack1.range;
                }
            }
        } else {
            currentSkill = null;
            CommandRotationWith rotateCommand = new CommandRotationWith(me, target, Random.Range(0.1f, 0.4f));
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
