using System;
[Serializable]
public class DBC_WEAPON
{
    public int id;
    public string name;
    public string modelName;
    public string dropDownModelName;
    public string iconName;
    public int type;
    public int attachType;
    public int quality;
    public float growUpPoint;
    public int phyAttack;
    public int magicAttack;
    public int hp;
    public int mp;
    public string guid;
    public int[] stoneIds = new int[4];

    public DBC_WEAPON()
    {
    }

    public DBC_WEAPON(DBC_WEAPON preWeapon)
    {
        this.id = preWeapon.id;
        this.name = preWeapon.name;
        this.modelName = preWeapon.modelName;
        this.dropDownModelName = preWeapon.dropDownModelName;
        this.iconName = preWeapon.iconName;
        this.type = preWeapon.type;
        this.attachType = preWeapon.attachType;
        this.quality = preWeapon.quality;
        this.growUpPoint = preWeapon.growUpPoint;
        this.phyAttack = preWeapon.phyAttack;
        this.magicAttack = preWeapon.magicAttack;
        this.hp = preWeapon.hp;
        this.mp = preWeapon.mp;
        for (int i = 0; i < 4; i++)
        {
            this.stoneIds[i] = preWeapon.stoneIds[i];
        }
        this.GenerateGuid();
    }

    public void GenerateGuid()
    {
        this.guid = MyGuidSystem.Instance.NewGuid();
    }

    internal int GetGold()
    {
        float num = (float)(this.phyAttack + this.magicAttack + this.hp + this.mp) * this.growUpPoint;
        return Convert.ToInt32(num);
    }

    public string ColorName()
    {
        string text = string.Empty;
        switch (this.quality)
        {
            case 0:
                text = "[FFFFFF]";
                break;
            case 1:
                text = "[00FF7F]";
                break;
            case 2:
                text = "[6495ED]";
                break;
            case 3:
                text = "[A020F0]";
                break;
            default:
                break;
        }
        string str = Localization.instance.Get(this.name);
        return text + str;
    }

    internal string QualityDesc()
    {
        string result = string.Empty;
        switch (this.quality)
        {
            case 0:
                result = Localization.instance.Get("BagWin_QualityWhite");
                break;
            case 1:
                result = Localization.instance.Get("BagWin_QualityGreen");
                break;
            case 2:
                result = Localization.instance.Get("BagWin_QualityBlue");
                break;
            case 3:
                result = Localization.instance.Get("BagWin_QualityPurple");
                break;
            default:
                break;
        }
        return result;
    }

    internal string GrowPoint()
    {
        string str = "\n";
        if (this.growUpPoint < 1.3)
        {
            str += "[BEBEBE]";
        }
        else if (this.growUpPoint < 1.8)
        {
            str += "[66CDAA]";
        }
        else
        {
            str += "[B22222]";
        }
        string result = Localization.instance.Get("BagWin_Gp") + str + this.growUpPoint.ToString("F2");
        return result;
    }

    internal string PropertyDesc()
    {
        string text = string.Empty;
        string str = Localization.instance.Get("RoleWin_Hp");
        string str2 = Localization.instance.Get("RoleWin_Mp");
        string str3 = Localization.instance.Get("RoleWin_Atn");
        string str4 = Localization.instance.Get("RoleWin_Int");
        text += str3;
        text += this.phyAttack;
        text = text + "[00FF00]+" + (float)this.phyAttack * ((float)this.GetStoneAdd(SlotIndex.SlotOne) / 100f);
        text += "\n[FFFFFF]";
        text += str4;
        text += this.magicAttack;
        text = text + "[00FF00]+" + (float)this.magicAttack * ((float)this.GetStoneAdd(SlotIndex.SlotTwo) / 100f);
        text += "\n[FFFFFF]";
        text += str;
        text += this.hp;
        text = text + "[00FF00]+" + (float)this.hp * ((float)this.GetStoneAdd(SlotIndex.SlotThree) / 100f);
        text += "\n[FFFFFF]";
        text += str2;
        text += this.mp;
        return text + "[00FF00]+" + (float)this.mp * ((float)this.GetStoneAdd(SlotIndex.SlotFour) / 100f);
    }

    internal void AddQuality()
    {
        this.phyAttack = Convert.ToInt32((float)this.phyAttack * this.growUpPoint);
        this.magicAttack = Convert.ToInt32((float)this.magicAttack * this.growUpPoint);
        this.hp = Convert.ToInt32((float)this.hp * this.growUpPoint);
        this.mp = Convert.ToInt32((float)this.mp * this.growUpPoint);
        this.quality++;
    }

    internal bool IsSlotOpen(SlotIndex SelectSlotIndex)
    {
        int num = (int)SelectSlotIndex;
        return num < this.stoneIds.Length && this.stoneIds[num] != -1;
    }

    public void AddStone(SlotIndex slotIndex, StoneType stoneId)
    {
        if (this.IsSlotOpen(slotIndex))
        {
            this.stoneIds[(int)slotIndex] = (int)stoneId;
        }
    }

    internal string GetSlotDesc(SlotIndex index)
    {
        return this.GetStoneDescByType((StoneType)this.stoneIds[(int)index]);
    }

    private string GetStoneDescByType(StoneType stoneType)
    {
        string result = string.Empty;
        switch (stoneType)
        {
            case StoneType.Closed:
                result = Localization.instance.Get("BagWin_SlotClose");
                break;
            case StoneType.Empty:
                result = Localization.instance.Get("BagWin_SlotEmpty");
                break;
            case StoneType.StoneOne:
                result = "10%";
                break;
            case StoneType.StoneTwo:
                result = "20%";
                break;
            case StoneType.StoneThree:
                result = "30%";
                break;
            case StoneType.StoneFour:
                result = "40%";
                break;
            default:
                break;
        }
        return result;
    }

    internal StoneType GetStoneType(SlotIndex slotIndex)
    {
        return (StoneType)this.stoneIds[(int)slotIndex];
    }

    public int GetAllStoneAdd()
    {
        int num = 0;
        int num2 = this.stoneIds.Length;
        for (int i = 0; i < num2; i++)
        {
            StoneType stoneType = (StoneType)this.stoneIds[i];
            switch (stoneType)
            {
                case StoneType.StoneOne:
                    num += 10;
                    break;
                case StoneType.StoneTwo:
                    num += 20;
                    break;
                case StoneType.StoneThree:
                    num += 30;
                    break;
                case StoneType.StoneFour:
                    num += 40;
                    break;
                default:
                    break;
            }
        }
        return num;
    }

    public int GetStoneAdd(SlotIndex index)
    {
        int result = 0;
        StoneType stoneType = (StoneType)this.stoneIds[(int)index];
        switch (stoneType)
        {
            case StoneType.StoneOne:
                result = 10;
                break;
            case StoneType.StoneTwo:
                result = 20;
                break;
            case StoneType.StoneThree:
                result = 30;
                break;
            case StoneType.StoneFour:
                result = 40;
                break;
            default:
                break;
        }
        return result;
    }

    internal bool OpenSlot(SlotIndex slotIndex)
    {
        this.stoneIds[(int)slotIndex] = 0;
        return true;
    }

    internal float CalcHp()
    {
        float num = (float)this.GetStoneAdd(SlotIndex.SlotThree) / 100f;
        return (float)this.hp + (float)this.hp * num;
    }

    internal float CalcMp()
    {
        float num = (float)this.GetStoneAdd(SlotIndex.SlotFour) / 100f;
        return (float)this.mp + (float)this.mp * num;
    }

    internal float CalcPhyAttack()
    {
        float num = (float)this.GetStoneAdd(SlotIndex.SlotOne) / 100f;
        return (float)this.phyAttack + (float)this.phyAttack * num;
    }

    internal float CalcMagicAttack()
    {
        float num = (float)this.GetStoneAdd(SlotIndex.SlotTwo) / 100f;
        return (float)this.magicAttack + (float)this.magicAttack * num;
    }
}
