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
        if (GameInfoManager.Instance.IsWeaponEquip(WeaponInfo.guid))
        {
            isEquip.gameObject.SetActive(true);
        }
        else
        {
            isEquip.gameObject.SetActive(false);
        }
        string text1 = Localization.instance.Get("BagWin_Gp");
        string text2 = Localization.instance.Get("BagWin_SellGold");
        growPoint.text = text1 + "[FF0000]" + WeaponInfo.growUpPoint.ToString("F2");
        descLeft.text = WeaponInfo.PropertyDesc();
        value.text = text2 + WeaponInfo.GetGold();

        UpdateSlotInfo();
    }

    void UpdateSlotInfo()
    {
        string text1 = WeaponInfo.GetSlotDesc(SlotIndex.SlotOne);
        stone1Desc.text = text1;
        StoneType type1 = WeaponInfo.GetStoneType(SlotIndex.SlotOne);
        UpdateStoneIcon(stone1, type1);

        string text2 = WeaponInfo.GetSlotDesc(SlotIndex.SlotTwo);
        stone2Desc.text = text2;
        StoneType type2 = WeaponInfo.GetStoneType(SlotIndex.SlotTwo);
        UpdateStoneIcon(stone2, type2);

        string text3 = WeaponInfo.GetSlotDesc(SlotIndex.SlotThree);
        stone3Desc.text = text3;
        StoneType type3 = WeaponInfo.GetStoneType(SlotIndex.SlotThree);
        UpdateStoneIcon(stone3, type3);

        string text4 = WeaponInfo.GetSlotDesc(SlotIndex.SlotFour);
        stone4Desc.text = text4;
        StoneType type4 = WeaponInfo.GetStoneType(SlotIndex.SlotFour);
        UpdateStoneIcon(stone4, type4);
    }

    void UpdateStoneIcon(UISprite stone1Icon, StoneType type)
    {
        switch (type)
        {
            case StoneType.Closed:
                stone1Icon.spriteName = "SlotFull";
                break;
            case StoneType.Empty:
                stone1Icon.spriteName = "SlotEmpty";
                break;
            default:
                stone1Icon.spriteName = "StrengthStone";
                break;
        }
    }
}
