/*
 * Three simple commands. CommandIdle finishes after half a second. CommandRotationWith runs the
 * character around a target at a fixed radius while facing it, until a given arc angle has passed.
 * CommandState hands its lifecycle to a character state object and copies that state's Finish flag
 * on each tick.
 */
using UnityEngine;

public class CommandIdle : CommandBase
{
	float idleTime = 0.5f;

    public CommandIdle(Character me) : base(me) {
	}
	
	public override void Init () { 
        startTime = TimeSystem.Instance.GetTimeNow();        
	}

	public override void Tick () { 
		float elapse = TimeSystem.Instance.GetTimeNow() - startTime;

		if(elapse > idleTime) {
			Finish = true;
		}
	}
}

public class CommandRotationWith : CommandBase {
	float rotAngle = 0f;
	float currentAngle = 0f;
	Character rotationTarget;

	float rotDirection = 1f;

	public CommandRotationWith(Character me, Character rotationTarget, float rotAngle) : base(me) {
		// The circling direction, clockwise or counter-clockwise, is picked at random, half each.
		rotDirection = Utility.Probability(0.5f) ? -1 : 1;
		this.rotationTarget = rotationTarget;
		this.rotAngle = rotAngle;
	}
	
	public override bool EnableBreak() { 
		return true;
	}

	public override void Init () {
		Me.Animator.SetBool("Run", true);
	}

	public override void Tick () { 

		if (rotationTarget == null) {
			Finish = true;
			return;
		}

		Vector3 dir = Me.getRealPosition() - rotationTarget.getRealPosition();
		float d = dir.magnitude;

		// Arc angle in radians for half the character's speed at the current radius. Speed 4,
		// deltaTime 0.02 and radius 2 give 0.02 radians.
		float deltaRot = 0.5f * TimeSystem.Instance.GetDeltaTime() * Me.GetCalcSpeed() / d;

		// Converts radians to degrees using 3.14 as pi, then rotates the offset from the target by
		// that amount.
		Quaternion rotation = Quaternion.AngleAxis(deltaRot * 180 / 3.14f, rotDirection * Vector3.up);
		Vector3 targetPos = rotationTarget.getRealPosition() + rotation * dir;
		Me.transform.position = targetPos;
		
		Me.FaceTo(rotationTarget.getRealPosition());

		// rotAngle is compared in radians. This check runs before adding the step, so the command
		// runs one tick past the limit.
		if (currentAngle > rotAngle)
			Finish = true;

		currentAngle += deltaRot;
	}

	public override void Release() { 
		Me.Animator.SetBool("Run", false);
	}
}

public class CommandState : CommandBase {
	public BaseCharacterState state;

	public CommandState(BaseCharacterState state) : base(state.mCharacter) {
		this.state = state;
	}
	
	public override bool EnableBreak() { 
		return state.EnableBreak();
	}
	
	public override void Init () { 
		state.init();
	}
	
	public override void Tick () { 
		state.tick();
		Finish = state.Finish;
	}

	public override void Release() {
		state.release();
	}
}
