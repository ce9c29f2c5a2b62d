/*
 * Time-limited free play with a one-time unlock payment on Android. Start registers the singleton,
 * reads the saved paid flag, records the start time if unpaid, and binds the Java pay class and
 * the current activity. FixedUpdate pauses the game and shows the unlock panel once more than five
 * minutes pass unpaid; Pay calls into Java, and PayAiYouXiSuccess hides the panel, saves the flag
 * and resumes.
 */
using System;
using UnityEngine;

public class PayAiYouXi : MonoBehaviour
{
    private const int freePlayTimes = 5;
    public static PayAiYouXi Instance;
    private bool alreadyPay5Min;
    private DateTime startTime;
    private AndroidJavaObject MainActivity;
    private AndroidJavaClass jPayAiYouXi;
    private string key = "Pay5Min";
    private string payCode = "PAY_CODE_PLACEHOLDER";

    private void Start()
    {
        try
        {
            PayAiYouXi.Instance = this;
            // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install counts as unpaid.
            this.alreadyPay5Min = (PlayerPrefs.GetInt(this.key) == 1);
            if (!this.alreadyPay5Min)
            {
                // The timer is set before the Java lookups, so it still runs if those throw and
                // the catch only logs.
                this.startTime = DateTime.Now;
            }
            this.jPayAiYouXi = new AndroidJavaClass("AiYouXiDanJi");
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            this.MainActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            Debug.Log("PayAiYouXi Init");
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    private void FixedUpdate()
    {
        // Runs on every physics step past five minutes, repeating the pause and panel activation
        // until the paid flag is set.
        if (!this.alreadyPay5Min && (DateTime.Now - this.startTime).TotalMinutes > 5.0)
        {
            GameInfoManager.Instance.PauseGame();
            UIGoManager.Instance.payForUnlockGame.SetActive(true);
        }
    }

    public void Pay()
    {
        try
        {
            this.jPayAiYouXi.CallStatic("Pay", new object[]
            {
                this.MainActivity,
                this.payCode
            });
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    private void PayAiYouXiSuccess(string id)
    {
        UIGoManager.Instance.payForUnlockGame.SetActive(false);
        // Setting the flag in memory stops FixedUpdate's check at once, and the saved value keeps
        // later sessions unlocked.
        this.alreadyPay5Min = true;
        PlayerPrefs.SetInt(this.key, 1);
        GameInfoManager.Instance.ResumeGame();
    }
}
