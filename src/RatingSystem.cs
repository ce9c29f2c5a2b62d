/*
 * Scores one level run on three counts, each worth 1 to 3 stars: real time elapsed since
 * StartRating, the best combo reported by the combo counter, and total damage added through
 * AddBeHitDamage. CalcStarNum sums the three into LevelStar. StartRating must run at level start,
 * because the time star measures from it.
 */
using UnityEngine;

public class RatingSystem
{
    private uint starNum = 0;
    private float startTime = 0;

    public float costTime = 0;
    public  uint maxDoubleHit = 0;
    public  uint maxBehitDamage = 0;

    /// <summary>
    /// Damage bands used by CalcDamageStar: under 500 gives 3 stars, 500 to 799 gives 2, anything
    /// higher gives 1.
    /// </summary>
    private uint behitDamage3Star = 500u;
    private uint behitDamage2Star = 800u;
    private uint behitDamage1Star = 1000u;

    /// <summary>
    /// Combo bands: 50 or more gives 3 stars, 20 to 49 gives 2, anything lower gives 1.
    /// </summary>
    private uint doubleHit3Star = 50;
    private uint doubleHit2Star = 20;
    private uint doubleHit1Star = 10;

    /// <summary>
    /// Time bands in seconds: under 300 gives 3 stars, under 420 gives 2, else 1; a 400-second run
    /// gets 2.
    /// </summary>
    private uint time3Star = 300;
    private uint time2Star = 420;
    private uint time1Star = 540;
    public static readonly RatingSystem Instance = new RatingSystem();

    public int TimeStar { set; get; }
    public int DoubleHitStar { set; get; }
    public int BeHitDamageStar { set; get; }
    public int LevelStar { set; get; }
    public bool IsNewRecord { set; get; }

    public void StartRating()
    {
        Rest();
        startTime = Time.realtimeSinceStartup;
    }

    public void Rest()
    {
        starNum = 0;
        startTime = 0;
        maxDoubleHit = 0;
        maxBehitDamage = 0;
        TimeStar = 0;
        DoubleHitStar = 0;
        BeHitDamageStar = 0;
        IsNewRecord = false;
    }

    public void AddBeHitDamage(uint damage)
    {
        // Adds each reported hit to a running total for the whole run.
        maxBehitDamage += damage;
    }

    public void ChangeMaxDoubleHit(uint num)
    {
        if (maxDoubleHit < num)
            maxDoubleHit = num;
    }

    /// <summary>
    /// to UI
    /// </summary>
    public void CalcStarNum()
    {
        // Every category yields at least 1 star, so LevelStar ranges from 3 to 9.
        TimeStar = (int)CalcTimeStar();
        DoubleHitStar = (int)CalcDoubleHitStar();
        BeHitDamageStar = (int)CalcDamageStar();
        LevelStar = TimeStar + DoubleHitStar + BeHitDamageStar;
        // IsNewRecord is whatever RecordLevelInfo returns for the scene's level id.
        IsNewRecord = GameInfoManager.Instance.RecordLevelInfo(LoadScene.Instance.levelId);
    }

    private uint CalcDamageStar()
    {
        if (maxBehitDamage < behitDamage3Star)
            return 3;
        if (maxBehitDamage < behitDamage2Star)
            return 2;
        return 1;
    }

    private uint CalcDoubleHitStar()
    {
        if (maxDoubleHit >= doubleHit3Star)
            return 3;
        if (maxDoubleHit >= doubleHit2Star)
            return 2;
        return 1;
    }

    private uint CalcTimeStar()
    {
        // costTime is written only here, so GetCostTime reports the value from the latest
        // CalcStarNum.
        costTime = Time.realtimeSinceStartup - startTime;
        if (costTime < time3Star)
            return 3;
        if (costTime < time2Star)
            return 2;
        return 1;
    }

    public float GetCostTime()
    {
        return costTime;
    }

    public uint GetDoubleHitNum()
    {
        return maxDoubleHit;
    }

    public uint GetHitDamage()
    {
        return maxBehitDamage;
    }
}
