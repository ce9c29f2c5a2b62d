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

    public DBC_WEAPON weapon
    {
        get;
        set;
    }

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

    public void LevelUp()
    {
        if (weapon.quality >= 3)
            return;
        weapon = GameInfoManager.Instance.WeaponLevelUp(weapon.guid);
        UpdateInfo();
        UpdateWeaponScript.UpdateInfo();
        GameInfoManager.Instance.SaveGameInfo();
    }

    void UpdateSlotInfo()
    {
        string text1 = weapon.GetSlotDesc(SlotIndex.SlotOne);
        stone1Desc.text = text1;
        StoneType type1 = weapon.GetStoneType(SlotIndex.SlotOne);
        UpdateStoneInfo(stone1, type1, stone1BtnTxt, stone1Btn);

        string text2 = weapon.GetSlotDesc(SlotIndex.SlotTwo);
        stone2Desc.text = text2;
        StoneType type2 = weapon.GetStoneType(SlotIndex.SlotTwo);
        UpdateStoneInfo(stone2, type2, stone2BtnTxt, stone2Btn);

        string text3 = weapon.GetSlotDesc(SlotIndex.SlotThree);
        stone3Desc.text = text3;
        StoneType type3 = weapon.GetStoneType(SlotIndex.SlotThree);
        UpdateStoneInfo(stone3, type3, stone3BtnTxt, stone3Btn);

        string text4 = weapon.GetSlotDesc(SlotIndex.SlotFour);
        stone4Desc.text = text4;
        StoneType type4 = weapon.GetStoneType(SlotIndex.SlotFour);
        UpdateStoneInfo(stone4, type4, stone4BtnTxt, stone4Btn);
    }

    void UpdateStoneInfo(UISprite stone1Icon, StoneType type, UILabel text, GameObject btn)
    {
        btn.SetActive(true);

        switch (type)
        {
            case StoneType.Closed:
                stone1Icon.spriteName = "SlotFull";
                text.text = Localization.instance.Get("StrengthWin_OpenSlot");
                break;
            case StoneType.Empty:
                stone1Icon.spriteName = "SlotEmpty";
                text.text = Localization.instance.Get("StrengthWin_AddSlot");
                break;
            default:
                stone1Icon.spriteName = "StrengthStone";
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

    void AddOrOpen(SlotIndex slotIndex)
    {
        if (weapon.IsSlotOpen(slotIndex))
        {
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
