/*
 * Holds a defence stance for maxLife seconds. Each hit reported through AddBeHit turns the
 * character toward the source, pushes it back for 0.3 seconds and drains a 200-point defence pool.
 * Once the pool goes negative the defence can be interrupted.
 */
using UnityEngine;

public class CommandDefence : CommandBase {
	public float maxLife = 2f;

	float accuTime = 0f;

	float startMoveTime = 0f;

	Vector3 moveDir = Vector3.zero;

	float MaxDefenceLife = 200f;

	public CommandDefence(Character me) : base(me) {
	}

	public CommandDefence(Character me, float life) : base(me) {
		maxLife = life;
	}

	public override void Init () { 
		startTime = TimeSystem.Instance.GetTimeNow();
		// With startMoveTime at -1, the push-back window doesn't open before the first hit.
		startMoveTime = -1f;
		Me.StartDefence();
	}

	public override void Tick () {
		accuTime += TimeSystem.Instance.GetDeltaTime();
		if(accuTime > maxLife) {
			accuTime = 0f;
			Finish = true;         
		} else if(TimeSystem.Instance.GetTimeNow() - startMoveTime < 0.3f) {
			// moveDir is not normalized, so the push-back speed grows with the distance to the
			// attacker.
			Me.HitBack(moveDir * TimeSystem.Instance.GetDeltaTime());
		}
	}

	public override void Release() {
		Me.StopDefence();
	}

	public override bool EnableBreak() {
		return MaxDefenceLife < 0;
	}

	internal void AddBeHit(Character skillSource, float damage)
	{
		Me.PlayAudioByName("Common/Defence");

		startMoveTime = TimeSystem.Instance.GetTimeNow();
		Me.FaceTo(skillSource.transform.position);
		moveDir = Me.transform.position - skillSource.transform.position;
		MaxDefenceLife -= damage;
	}
}
