/*
 * Weapon strengthening panel: shows a weapon's name, icon, quality, growth and properties plus the
 * state of its four stone slots. A slot button either opens a closed slot by spending a slot stone
 * or, for an open slot, hands the weapon and slot to the stone-selection window. Level-ups and
 * slot changes are saved right away, and the linked weapon-info panel is refreshed after a
 * level-up.
 */
using UnityEngine;

public class UpdateEquipStrength : MonoBehaviour
{
    public UILabel name;
    public UILabel desc;
    public UILabel quality;
    public UILabel growPoint;
    public UILabel propDesc;
    public UISprite icon;
    public UISprite stone1;
    public UILabel stone1Desc;
    public GameObject stone1Btn;
    public UILabel stone1BtnTxt;
    public UISprite stone2;
    public UILabel stone2Desc;
    public GameObject stone2Btn;
    public UILabel stone2BtnTxt;
    public UISprite stone3;
    public UILabel stone3Desc;
    public GameObject stone3Btn;
    public UILabel stone3BtnTxt;
    public UISprite stone4;
    public UILabel stone4Desc;
    public GameObject stone4Btn;
    public UILabel stone4BtnTxt;

    /// <summary>
    /// The weapon being shown; UpdateInfo does nothing while it is null, but LevelUp and the slot
    /// actions use it without a check.
    /// </summary>
    public DBC_WEAPON weapon
    {
        get;
        set;
    }

    /// <summary>
    /// Must be set before LevelUp, which refreshes it without a null check.
    /// </summary>
    public UpdateWeaponInfo UpdateWeaponScript
    {
        get;
        set;
    }

    public void UpdateInfo()
    {
        if (weapon == null)
            return;
        name.text = weapon.ColorName();
        icon.spriteName = weapon.iconName;
        quality.text = weapon.QualityDesc();
        growPoint.text = weapon.GrowPoint();
        propDesc.text = weapon.PropertyDesc();


       

        UpdateSlotInfo();
    }

    /// <summary>
    /// Quality 3 and above cannot rise further, so the call returns with nothing changed.
    /// </summary>
    public void LevelUp()
    {
        if (weapon.quality >= 3)
            return;
        // Replaces the shown weapon with the object returned for the same guid before refreshing
        // both panels and saving.
        weapon = GameInfoManager.Instance.WeaponLevelUp(weapon.guid);
        UpdateInfo();
        UpdateWeaponScript.UpdateInfo();
        GameInfoManager.Instance.SaveGameInfo();
    }

    /// <summary>
    /// Writes each slot's description, then its icon and button, in a fixed order from slot one to
    /// slot four.
    /// </summary>
    void UpdateSlotInfo()
    {
        stone1Desc.text = weapon.GetSlotDesc(SlotIndex.SlotOne);
        StoneType type1 = weapon.GetStoneType(SlotIndex.SlotOne);
        UpdateStoneInfo(stone1, type1, stone1BtnTxt, stone1Btn);

        stone2Desc.text = weapon.GetSlotDesc(SlotIndex.SlotTwo);
        StoneType type2 = weapon.GetStoneType(SlotIndex.SlotTwo);
        UpdateStoneInfo(stone2, type2, stone2BtnTxt, stone2Btn);

        stone3Desc.text = weapon.GetSlotDesc(SlotIndex.SlotThree);
        StoneType type3 = weapon.GetStoneType(SlotIndex.SlotThree);
        UpdateStoneInfo(stone3, type3, stone3BtnTxt, stone3Btn);

        stone4Desc.text = weapon.GetSlotDesc(SlotIndex.SlotFour);
        StoneType type4 = weapon.GetStoneType(SlotIndex.SlotFour);
        UpdateStoneInfo(stone4, type4, stone4BtnTxt, stone4Btn);
    }

    /// <summary>
    /// Closed slots show the full sprite with an open-slot caption, empty slots show the empty
    /// sprite with an add-stone caption, and any stone hides the button.
    /// </summary>
    void UpdateStoneInfo(UISprite stoneIcon, StoneType type, UILabel btnText, GameObject btn)
    {
        // Reactivates the button first, because the default branch may have hidden it on an
        // earlier refresh of the same slot.
        btn.SetActive(true);

        switch (type)
        {
            case StoneType.Closed:
                stoneIcon.spriteName = "SlotFull";
                btnText.text = Localization.instance.Get("StrengthWin_OpenSlot");
                break;
            case StoneType.Empty:
                stoneIcon.spriteName = "SlotEmpty";
                btnText.text = Localization.instance.Get("StrengthWin_AddSlot");
                break;
            default:
                stoneIcon.spriteName = "StrengthStone";
                btn.SetActive(false);
                break;
        }
    }

    public void AddOrOpen1()
    {
        AddOrOpen(SlotIndex.SlotOne);
    }

    public void AddOrOpen2()
    {
        AddOrOpen(SlotIndex.SlotTwo);
    }

    public void AddOrOpen3()
    {
        AddOrOpen(SlotIndex.SlotThree);
    }

    public void AddOrOpen4()
    {
        AddOrOpen(SlotIndex.SlotFour);
    }

    /// <summary>
    /// An open slot hands the weapon and slot index to the stone-selection window and shows it; a
    /// closed slot is opened by spending one slot stone.
    /// </summary>
    void AddOrOpen(SlotIndex slotIndex)
    {
        if (weapon.IsSlotOpen(slotIndex))
        {
            // If the window lacks an UpdateStoneInfo component, nothing happens.
            UpdateStoneInfo temp = UIGoManager.Instance.WeaponSelStoneWin.GetComponent<UpdateStoneInfo>();
            if (temp != null)
            {
                temp.weapon = weapon;
                temp.UpdateStoneNum();
                temp.SelectSlotIndex = slotIndex;
                UIGoManager.Instance.WeaponSelStoneWin.SetActive(true);
            }
        }
        else
        {
            // With at least one slot stone, the slot opens, one stone is removed, progress is
            // saved, the device vibrates and the slots redraw; with none, a message key is pushed
            // instead.
            if (GameInfoManager.Instance.GetSlotStoneNum() > 0)
            {
                weapon.OpenSlot(slotIndex);
                GameInfoManager.Instance.ReduceSlotStone();
                GameInfoManager.Instance.SaveGameInfo();
                Handheld.Vibrate();
                UpdateSlotInfo();
            }
            else
            {
                CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, "Msg_NeedSlotStone");
            }
        }
    }
}
