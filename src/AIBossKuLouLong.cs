/*
 * Boss AI that picks one command per call from the boss's HP fraction and its distance to the
 * target: a skill when in range, otherwise a move to just inside a skill's range. Skill rows are
 * loaded once in the constructor and shifted by the current difficulty level, and higher
 * difficulty also raises the chance of the ranged moves. As HP falls through the 80%, 60% and 30%
 * bands, more skills become available.
 */
using UnityEngine;
using DBSystem;


public class AIBossKuLouLong :AIBase {

	DBC_SKILL_CFG skillAttack;
	DBC_SKILL_CFG skillBite;
	DBC_SKILL_CFG skillSwoop;
	DBC_SKILL_CFG skillpoison;


	DBC_SKILL_CFG currentSkill;

	public AIBossKuLouLong():base() {
		DBC.COMMON_DBC data = DBSystem.CDataBaseSystem.Instance.GetDataBase((int)DataBaseStruct._DBC_SKILL_CFG);
		// Each difficulty level takes its own row: CurrentLevelHard 2 gives rows 619, 622 and 625.
		// The poison row is fixed.
		skillAttack = data.Search_Index_EQU<DBC_SKILL_CFG>(618 + LevelManager.Instance.CurrentLevelHard - 1);
		skillBite = data.Search_Index_EQU<DBC_SKILL_CFG>(621 + LevelManager.Instance.CurrentLevelHard - 1);
		skillSwoop = data.Search_Index_EQU<DBC_SKILL_CFG>(624 + LevelManager.Instance.CurrentLevelHard - 1);
		skillpoison = data.Search_Index_EQU<DBC_SKILL_CFG>(627);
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

		currentSkill = null;

		// Adds 10% per difficulty level above 1. At level 3 this is 0.2, so the swoop check passes
		// 70% of the time.
		float extraRate = (LevelManager.Instance.CurrentLevelHard - 1) * 0.1f;

		// Bands are checked from the lowest HP up, so only the first matching band acts.
		if (currentRate < 0.30f) {
			if (distance < skillSwoop.range && Utility.Probability(0.5f + extraRate)) {

				currentSkill = Utility.Probability(0.5f) ? skillSwoop : skillpoison;
    		} else if (distance < skillAttack.range) {
				currentSkill = Utility.Probability(0.5f) ? skillBite : skillAttack;
			} else {
				moveDistance = skillSwoop.range;
			}
		} else if (currentRate < 0.60f) {
			if (distance < skillSwoop.range && Utility.Probability(0.5f + extraRate)) {
				currentSkill = skillSwoop;
			} else if (distance < skillAttack.range) {
				currentSkill = Utility.Probability(0.5f) ? skillBite : skillAttack;
			} else {
				moveDistance = skillSwoop.range;
			}
		} else if (currentRate < 0.80f) {
			if (distance < skillAttack.range) {
				currentSkill = Utility.Probability(0.5f) ? skillBite : skillAttack;
			} else {
				moveDistance = skillAttack.range;
			}
		} else {
			if (distance < skillAttack.range) {

				currentSkill = skillAttack;
			} else {
				moveDistance = skillAttack.range;
			}
		}

		if (currentSkill != null) {
			CommandSkill command = new CommandSkill(currentSkill, me);
			return command;
		} else {
			Vector3 newPos = me.getRealPosition() + direction * (distance - moveDistance + 0.1f);
            // Stops 0.1 short of the chosen range, so on the next call the strict distance < range
            // test can pass.
            CommandBase command = new CommandMove(me, moveDistance - 0.1f);
            return command;
        }
	}
}
