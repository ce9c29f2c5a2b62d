/*
 * Counts consecutive hits as a combo. NewHit applies the reward for the count reached so far,
 * stamps the hit time, increments the count, and refreshes both the combo UI and the rating's best
 * combo. Tick shrinks the slider from 1 to 0 over keepTime seconds after the last hit and clears
 * the combo once that window passes. Every hit adds 2% of bullet-time energy, and the 10th, 20th,
 * 30th, 40th and 50th hits heal the player by a growing share of MaxHp.
 */
using System;
using UnityEngine;

public class DoubleHitSystem
{
    private int hitCount;
    private float lastHitTime;
    private float keepTime = 5.0f;
    public static readonly DoubleHitSystem Instance = new DoubleHitSystem();

    public void Initial()
    {
        Clear();
    }

    public void Tick()
    {
        UpdateUI();
    }

    public void NewHit()
    {
        // Rewards are keyed on the count before it is incremented, so case 9 fires on the tenth
        // hit.
        DealHitEvent(hitCount);
        lastHitTime = TimeSystem.Instance.GetTimeNow();
        hitCount++;
        UpdateUI();
        UIGoManager.Instance.DoubleHitNum.text = hitCount + " Hits";
        UIGoManager.Instance.DoubleHitAnim.Play();
        RatingSystem.Instance.ChangeMaxDoubleHit((uint)hitCount);
    }

    /// <summary>
    /// Worked example: with MaxHp 1000, the tenth hit heals Convert.ToInt32(50f) = 50 and the
    /// fiftieth heals 100; Convert.ToInt32 rounds halves to the nearest even number.
    /// </summary>
    private void DealHitEvent(int hitCount)
    {
        int HpPlus = 0;
        Player p = PlayerManager.Instance.CurrentPlayer;
        switch (hitCount)
        {
            case 0:
                // Case 0 is the first hit of a combo, which shows the combo root that ReSetUI hid.
                UIGoManager.Instance.DoubleHitRoot.SetActive(true);
                UIGoManager.Instance.DoubleHitColors.colors[1] = new Color(0, 255, 0);
                break;
            case 9:
                UIGoManager.Instance.DoubleHitColors.colors[1] = new Color(0, 0, 255);
                HpPlus = Convert.ToInt32(p.MaxHp * 0.05f);
                p.AddHp(HpPlus);
                break;
            case 19:
                UIGoManager.Instance.DoubleHitColors.colors[1] = new Color(0, 255, 255);
                HpPlus = Convert.ToInt32(p.MaxHp * 0.06f);
                p.AddHp(HpPlus);
                break;
            case 29:
                UIGoManager.Instance.DoubleHitColors.colors[1] = new Color(255, 0, 0);
                HpPlus = Convert.ToInt32(p.MaxHp * 0.07f);
                p.AddHp(HpPlus);
                break;
            case 39:
                UIGoManager.Instance.DoubleHitColors.colors[1] = new Color(160 / 255f, 32 / 255f, 240 / 255f);
                HpPlus = Convert.ToInt32(p.MaxHp * 0.08f);
                p.AddHp(HpPlus);
                break;
            case 49:
                UIGoManager.Instance.DoubleHitColors.colors[1] = new Color(1f, 215 / 255f, 0);
                HpPlus = Convert.ToInt32(p.MaxHp * 0.10f);
                p.AddHp(HpPlus);
                break;
            default:
                break;
        }
        BulletTimeSystem.Instance.AddPercentEnergy(0.02f);
        // The recovery message appears only when a heal happened, so a heal that rounds to 0 shows
        // nothing.
        if (HpPlus != 0)
        {
            string strCome = Localization.instance.Get("Msg_DoubleHit_RecoverBlood");
            CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_TEXT, strCome + HpPlus);
        }
    }

    private void UpdateUI()
    {
        // lastHitTime is 0 after Clear, so the countdown and break check are skipped until the
        // first hit.
        if (lastHitTime <= 0)
            return;
        float elapsed = TimeSystem.Instance.GetTimeNow() - lastHitTime;
        if ( elapsed >= keepTime)
        {
            BreakHit();
            return;
        }
        // For example, 2 seconds after a hit with keepTime 5, the slider shows 1 - 2/5 = 0.6.
        float p = 1 - elapsed / keepTime;
        UIGoManager.Instance.DoubleHitSlider.sliderValue = p;
    }

    public void BreakHit()
    {
        Clear();
    }

    public void Clear()
    {
        hitCount = 0;
        lastHitTime = 0;
        ReSetUI();
    }

    private void ReSetUI()
    {
        UIGoManager.Instance.DoubleHitRoot.SetActive(false);
        UIGoManager.Instance.DoubleHitNum.text = "0 Hits";
        UIGoManager.Instance.DoubleHitAnim.Stop();
        UIGoManager.Instance.DoubleHitSlider.sliderValue = 0;
    }
}
