/*
 * Fills the level rating window each time it is enabled with the clear time, combo count, damage
 * taken, their star scores and the total, using bracketed hex colour codes so labels are black,
 * values blue and stars red. The new-record label is shown only when the rating system reports
 * one.
 */
using UnityEngine;

public class UpdateRatingStarWin : MonoBehaviour
{
    public UILabel timeStar;
    public UILabel doubleHitStar;
    public UILabel behitDamageStar;
    public UILabel ResultStar;
    public UILabel newRecord;

    void OnEnable()
    {
        string time = Localization.instance.Get("Record_Time");
        string behit = Localization.instance.Get("Record_Behit");
        string doubleHit = Localization.instance.Get("Record_DoubleHit");
        string star = Localization.instance.Get("Record_Star");
        string count = Localization.instance.Get("Record_AllStar");

        // Time is formatted with two decimals, so 12.5 seconds appears as 12.50.
        timeStar.text = "[000000]" + time + "[0000FF]" + RatingSystem.Instance.GetCostTime().ToString("F2") + "\n[000000]" + star + "[FF0000]" + RatingSystem.Instance.TimeStar;
        doubleHitStar.text = "[000000]" + doubleHit + "[0000FF]" + RatingSystem.Instance.GetDoubleHitNum() + "\n[000000]" + star + "[FF0000]" + RatingSystem.Instance.DoubleHitStar;
        behitDamageStar.text = "[000000]" + behit + "[0000FF]" + RatingSystem.Instance.GetHitDamage() + "\n[000000]" + star + "[FF0000]" + RatingSystem.Instance.BeHitDamageStar;
        ResultStar.text = "[000000]" + count + "[FF0000]" + RatingSystem.Instance.LevelStar;
        // Toggles the label's game object rather than changing its text.
        newRecord.gameObject.SetActive(RatingSystem.Instance.IsNewRecord);
    }
}
