/*
 * Stone-selection window for one weapon slot. The strength panel sets weapon and SelectSlotIndex
 * before showing it; toggle callbacks record the chosen stone level, and AddStone puts one stone
 * of that level in the slot, spends it from stock, saves, then closes the window and refreshes the
 * panels behind it.
 */
using UnityEngine;

public class UpdateStoneInfo : MonoBehaviour
{
    public UILabel stoneNum1;
    public UILabel stoneNum2;
    public UILabel stoneNum3;
    public UILabel stoneNum4;
    /// <summary>
    /// Defaults to Empty (0) until a toggle reports a selection, and keeps the last choice while
    /// the window is reused.
    /// </summary>
    StoneType selStoneIndex;

    public SlotIndex SelectSlotIndex
    {
        get;
        set;
    }

    public DBC_WEAPON weapon
    {
        get;
        set;
    }

    /// <summary>
    /// Each label shows a localized caption followed by the player's count of that stone level.
    /// </summary>
    public void UpdateStoneNum()
    {
        stoneNum1.text = Localization.instance.Get("BtnSelectStoneLv1") + GameInfoManager.Instance.GetStoneNum(StoneType.StoneOne);
        stoneNum2.text = Localization.instance.Get("BtnSelectStoneLv2") + GameInfoManager.Instance.GetStoneNum(StoneType.StoneTwo);
        stoneNum3.text = Localization.instance.Get("BtnSelectStoneLv3") + GameInfoManager.Instance.GetStoneNum(StoneType.StoneThree);
        stoneNum4.text = Localization.instance.Get("BtnSelectStoneLv4") + GameInfoManager.Instance.GetStoneNum(StoneType.StoneFour);
    }

    /// <summary>
    /// Only a checked toggle changes the choice; an unchecked one leaves it untouched.
    /// </summary>
    public void SelectStone1(bool check)
    {
        if (check)
            selStoneIndex = StoneType.StoneOne;
    }

    public void SelectStone2(bool check)
    {
        if (check)
            selStoneIndex = StoneType.StoneTwo;
    }

    public void SelectStone3(bool check)
    {
        if (check)
            selStoneIndex = StoneType.StoneThree;
    }

    public void SelectStone4(bool check)
    {
        if (check)
            selStoneIndex = StoneType.StoneFour;
    }

    public void AddStone()
    {
        // Requires a weapon, at least one stone of the chosen level in stock and an open slot;
        // otherwise the window simply stays open.
        if (weapon != null && GameInfoManager.Instance.GetStoneNum(selStoneIndex) > 0 && weapon.IsSlotOpen(SelectSlotIndex))
        {
            weapon.AddStone(SelectSlotIndex, selStoneIndex);
            GameInfoManager.Instance.ReduceLvStone(selStoneIndex);
            GameInfoManager.Instance.SaveGameInfo();
            Handheld.Vibrate();
            HideWindow();
        }
    }

    public void Cancel()
    {
        HideWindow();
    }

    /// <summary>
    /// Hides the selection window first, then refreshes the strength panel and its weapon-info
    /// panel so they show the new stone.
    /// </summary>
    public void HideWindow()
    {
        UIGoManager.Instance.WeaponSelStoneWin.SetActive(false);

        UpdateEquipStrength temp = UIGoManager.Instance.WeaponLevelUpRoot.GetComponent<UpdateEquipStrength>();
        if (temp != null)
        {
            temp.UpdateInfo();
            temp.UpdateWeaponScript.UpdateInfo();
        }
    }
}
