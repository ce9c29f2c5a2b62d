/*
 * Walks the character toward its target until CheckAttackAble reports it is within
 * maxAttackDistance. The path is rebuilt at most every 0.2 seconds so it follows a moving target.
 * The move ends at once if there is no target, and Release stops movement.
 */
using UnityEngine;

public class CommandMove : CommandBase {
    float lastRePathTime = 0;
    float maxAttackDistance = 1f;

    public CommandMove(Character me) : base(me) {
	}

    public CommandMove(Character me, float maxAttackDistance) : base(me) {
        this.Me = me;
        this.maxAttackDistance = maxAttackDistance;
    }

	public override bool EnableBreak() { 
		return true;
	}

	public override void Init () { 
        startTime = TimeSystem.Instance.GetTimeNow();

		if (Me.GetTarget() == null) {
			Finish = true;
			return;
		}
        
        
        Me.RePath(Me.GetTarget().getRealPosition(), maxAttackDistance);
	}

	public override void Tick () {
		if (Me.GetTarget() == null) {
			Finish = true;
			return;
		}

        // Reaching attack distance ends the move. Otherwise the path is refreshed, but only after
        // 0.2 seconds have passed since the last refresh.
        if(Me.CheckAttackAble(maxAttackDistance)) {
            Finish = true;
        } else if(TimeSystem.Instance.GetTimeNow() - lastRePathTime > 0.2f) {
            Me.RePath(Me.GetTarget().getRealPosition(), maxAttackDistance);
            lastRePathTime = TimeSystem.Instance.GetTimeNow();
        }
	}

	public override void Release() {
		Me.StopMove ();
	}
}
