/*
 * Walks the character to a point by repathing, ending on arrival, on timeout or when broken off,
 * and stopping movement on release.
 */
using UnityEngine;

public class CommandMoveTo : CommandBase {
    Vector3 targetPosition;
    float lastRePathTime;

    float MoveTimeOut = 2;

    public CommandMoveTo(Character me, Vector3 targetPos) : base(me) {
        this.targetPosition = targetPos;

        float dist = (targetPos - me.transform.position).magnitude;
        // The timeout is the travel time at the current speed and 2 seconds more for turns and
        // starting: 10 units at speed 5 gives 4 seconds.
        this.MoveTimeOut += dist / me.GetSpeed();
    }

    public override bool EnableBreak() {
        return true;
    }
    public override void Init() {
        this.Me.RePath(targetPosition, 0);
        

        this.startTime = TimeSystem.Instance.GetTimeNow();
    }
    public override void Tick() {
        Vector3 deltaPos = (this.targetPosition - this.Me.transform.position);
        float dist = deltaPos.magnitude;
        // Within 0.1 units counts as arrived; otherwise the path is refreshed at most every 0.2
        // seconds.
        if (dist < 0.1f) {
            this.Finish = true;
        } else if (TimeSystem.Instance.GetTimeNow() - lastRePathTime > 0.2f) {
            this.Me.RePath(targetPosition, 0);
            lastRePathTime = TimeSystem.Instance.GetTimeNow(); 
        }
        this.costTime = TimeSystem.Instance.GetTimeNow() - startTime;

        if (costTime >= MoveTimeOut) {
            Finish = true;
        }
    }
    public override void Release() {
        this.Me.StopMove();
    }

}
