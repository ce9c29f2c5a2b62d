/*
 * Weapon info card that shows a weapon's coloured name, icon, equipped marker, growth points,
 * properties, sell price and the icons and descriptions of its four stone slots. UpdateInfo
 * redraws everything from WeaponInfo, which must be set first since it is used without a null
 * check.
 */
using UnityEngine;

public class UpdateWeaponInfo : MonoBehaviour
{
    public UILabel name;
    public UILabel growPoint;
    public UILabel descLeft;
    public UISprite icon;
    public UISprite stone1;
    public UILabel stone1Desc;
    public UISprite stone2;
    public UILabel stone2Desc;
    public UISprite stone3;
    public UILabel stone3Desc;
    public UISprite stone4;
    public UILabel stone4Desc;
    public UILabel value;
    public UILabel isEquip;

    public DBC_WEAPON WeaponInfo
    {
        get;
        set;
    }

    public void UpdateInfo()
    {
        name.text = WeaponInfo.ColorName();
        icon.spriteName = WeaponInfo.iconName;
        // Shows the equipped marker only when the player's equipped weapon has this guid.
        if (GameInfoManager.Instance.IsWeaponEquip(WeaponInfo.guid))
        {
            isEquip.gameObject.SetActive(true);
        }
        else
        {
            isEquip.gameObject.SetActive(false);
        }
        string gpText = Localization.instance.Get("BagWin_Gp");
        string sellText = Localization.instance.Get("BagWin_SellGold");
        // Growth points are shown in red with two decimals, so 1.5 appears as 1.50.
        growPoint.text = gpText + "[FF0000]" + WeaponInfo.growUpPoint.ToString("F2");
        descLeft.text = WeaponInfo.PropertyDesc();
        // Sell price comes from the weapon itself, after a localized caption.
        value.text = sellText + WeaponInfo.GetGold();

        UpdateSlotInfo();
    }

    void UpdateSlotInfo()
    {
        stone1Desc.text = WeaponInfo.GetSlotDesc(SlotIndex.SlotOne);
        StoneType type1 = WeaponInfo.GetStoneType(SlotIndex.SlotOne);
        UpdateStoneIcon(stone1, type1);

        stone2Desc.text = WeaponInfo.GetSlotDesc(SlotIndex.SlotTwo);
        StoneType type2 = WeaponInfo.GetStoneType(SlotIndex.SlotTwo);
        UpdateStoneIcon(stone2, type2);

        stone3Desc.text = WeaponInfo.GetSlotDesc(SlotIndex.SlotThree);
        StoneType type3 = WeaponInfo.GetStoneType(SlotIndex.SlotThree);
        UpdateStoneIcon(stone3, type3);

        stone4Desc.text = WeaponInfo.GetSlotDesc(SlotIndex.SlotFour);
        StoneType type4 = WeaponInfo.GetStoneType(SlotIndex.SlotFour);
        UpdateStoneIcon(stone4, type4);
    }

    /// <summary>
    /// Same sprite choice as the strength panel but without any button: closed slots use the full
    /// sprite, empty slots the empty one, and any stone the stone sprite.
    /// </summary>
    void UpdateStoneIcon(UISprite stoneIcon, StoneType type)
    {
        switch (type)
        {
            case StoneType.Closed:
                stoneIcon.spriteName = "SlotFull";
                break;
            case StoneType.Empty:
                stoneIcon.spriteName = "SlotEmpty";
                break;
            default:
                stoneIcon.spriteName = "StrengthStone";
                break;
        }
    }
}
