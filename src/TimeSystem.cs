/*
 * The game clock. GameProcedure.Tick calls Tick once a frame while the game runs, so the clock
 * (GetTimeNow) and the tick count stand still on pause. Deltas follow Unity's scaled deltaTime, so
 * they slow down in bullet time; GetDeltaTime(true) gives the hero's normal-speed delta instead.
 */
using UnityEngine;

public class TimeSystem
{
    public static readonly TimeSystem Instance = new TimeSystem();

    private float timeNow = 0;      //游戏时间(秒), 暂停时不走
    private uint tickCount = 0;     //Tick次数

    private TimeSystem()
    {
    }

    public void Tick()
    {
        timeNow += Time.deltaTime;
        tickCount++;
    }

    public float GetTimeNow()
    {
        return timeNow;
    }

    public float GetDeltaTime()
    {
        return Time.deltaTime;
    }

    // normalSpeed: the delta without the bullet-time slow down (heroes act at normal speed).
    public float GetDeltaTime(bool normalSpeed)
    {
        if (normalSpeed && BulletTimeSystem.Instance.IsPlaying)
        {
            return BulletTimeSystem.Instance.GetNormalDeltaTime();
        }
        return Time.deltaTime;
    }

    public uint GetTickCount()
    {
        return tickCount;
    }
}
