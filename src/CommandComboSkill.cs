/*
 * Runs a chain of up to four skills, each a CommandSkill driven through its own Init, Tick and
 * Release. A counter raised by ActiveNextSkill decides whether the next link starts when the
 * current skill finishes. When the chain stops after the first, second or third skill, the command
 * enters a timed release phase. That phase holds the matching idle animation bool until
 * attackIdleTime runs out.
 */
using UnityEngine;

public class CommandComboSkill : CommandBase {
	public DBC_SKILL_CFG comboAttack01 = null; 
	public DBC_SKILL_CFG comboAttack02;
	public DBC_SKILL_CFG comboAttack03;
    public DBC_SKILL_CFG comboAttack04;
    /// <summary>
    /// Queued combo requests. Each link built in GetNextCmd uses one.
    /// </summary>
    int maxComboNum = 0;
	CommandSkill skillCmd = null;

	bool isEnterRelease = false;

	public string[] attackIdleAnim = new string[3];
	public float[] attackIdleTime = new float[3];

	string releaseName;
	float releaseTime;

	public CommandComboSkill(Character me) : base(me) {
	}

	public override bool EnableBreak() { 
		return true;
	}

	public void ActiveNextSkill() {
		maxComboNum ++;
	}

    CommandSkill GetNextCmd() {

        // Init with a count of 0 still builds the first skill, and the count becomes -1. Later
        // links are built only if ActiveNextSkill raised it back to 0 or more before the current
        // skill finished.
        if (maxComboNum < 0)
        {
            return null;
        }
		CommandSkill nextSkill = null;
		if(skillCmd != null) {
			DBC_SKILL_CFG nextSkillInfo = null;
			// The current link is found by matching its animation name. When the fourth skill or
			// an unmatched one ends, nextSkillInfo stays null.
			if(skillCmd.Skill().aniName == comboAttack01.aniName) {
				nextSkillInfo = comboAttack02;
			} else if(skillCmd.Skill().aniName == comboAttack02.aniName) {
				nextSkillInfo = comboAttack03;
			} else if(skillCmd.Skill().aniName == comboAttack03.aniName) {
                nextSkillInfo = comboAttack04;
            }
			
			if(nextSkillInfo != null) {
				nextSkill = new CommandSkill(nextSkillInfo, Me);
			}
		} else {
			nextSkill = new CommandSkill(comboAttack01, Me);
		}

        maxComboNum--;

        return nextSkill;
    }
	
	public override void Init () {
		skillCmd = GetNextCmd();
        if (skillCmd != null)
            skillCmd.Init();
		costTime = 0;
	}
	
	public override void Tick () {

        if (isEnterRelease) {
			float deltaTime = TimeSystem.Instance.GetDeltaTime(true);
			costTime += deltaTime;

			if(costTime >= releaseTime) {
				Finish = true;
			}
		} else {
            if (skillCmd == null)
            {
                Finish = true;
                return;
            }

			if(skillCmd.Finish) {
                CommandSkill nextSkill = GetNextCmd();
                if(nextSkill == null) {
					//进入释放等待
					isEnterRelease = true;
					skillCmd.Release();

					// The idle entry matches the last finished step. After the fourth step no
					// entry matches, so the combo ends without a release pause.
					if(skillCmd.Skill().aniName == comboAttack01.aniName) {
						releaseName = attackIdleAnim[0];
						releaseTime = attackIdleTime[0];
					} else if(skillCmd.Skill().aniName == comboAttack02.aniName) {
						releaseName = attackIdleAnim[1];
						releaseTime = attackIdleTime[1];
					} else if(skillCmd.Skill().aniName == comboAttack03.aniName) {
						releaseName = attackIdleAnim[2];
						releaseTime = attackIdleTime[2];
					} else {
						Finish = true;
						return;
					}

					startTime = TimeSystem.Instance.GetTimeNow();
					Me.Animator.SetBool(releaseName, true);
				} else {
                    skillCmd.Release();
                    skillCmd = nextSkill;
                    skillCmd.Init();
                }
            } else {
                skillCmd.Tick();
            }
        }
		

	}
	
	/// <summary>
	/// Outside the release phase, the running skill is released, which restores hand ornaments and
	/// attached particles.
	/// </summary>
	public override void Release() {
		if(isEnterRelease && !string.IsNullOrEmpty(releaseName)) {
			Me.Animator.SetBool(releaseName, false);
		}  else if (!isEnterRelease) {
			skillCmd.Release();
		}

        Player player = Me as Player;
        if(player != null) {
            player.ClearTarget();
        }
	}
	
	public override bool CanChangeDirection() {
		return true;
	}
}
