/*
 * Weapon record that holds base stats, a quality tier and four stone slots, and derives sale
 * value, display text and stone-boosted stats from them. Each slot in stoneIds holds a StoneType
 * value; -1 makes IsSlotOpen report the slot unusable, and OpenSlot writes 0 into it. Slots one to
 * four boost physical attack, magic attack, hp and mp in that order, by 10 to 40 percent depending
 * on the stone, and PropertyDesc and the Calc methods all share that mapping through GetStoneAdd.
 */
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
    /// <summary>
    /// Fixed at four entries; the copy constructor copies exactly four, and slot indexes cast from
    /// SlotIndex go into this array with a bounds check only in IsSlotOpen.
    /// </summary>
    public int[] stoneIds = new int[4];

    public DBC_WEAPON()
    {
    }

    /// <summary>
    /// guid is not copied: GenerateGuid gives the copy its own identifier, and stoneIds is copied
    /// element by element into this object's own array so the two weapons never share slots.
    /// </summary>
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

    /// <summary>
    /// Sale value is the sum of the four base stats scaled by growUpPoint and rounded by
    /// Convert.ToInt32, which rounds halves to even; for example 10+5+20+5=40 at 1.5 gives 60.
    /// Stone bonuses are not included.
    /// </summary>
    internal int GetGold()
    {
        return Convert.ToInt32((this.phyAttack + this.magicAttack + this.hp + this.mp) * this.growUpPoint);
    }

    /// <summary>
    /// Prefixes the localized name with a color tag chosen by quality 0 to 3; any other quality
    /// yields the name with no tag.
    /// </summary>
    public string ColorName()
    {
        string color = string.Empty;
        switch (this.quality)
        {
            case 0:
                color = "[FFFFFF]";
                break;
            case 1:
                color = "[00FF7F]";
                break;
            case 2:
                color = "[6495ED]";
                break;
            case 3:
                color = "[A020F0]";
                break;
            default:
                break;
        }
        return color + Localization.instance.Get(this.name);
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

    /// <summary>
    /// Picks a color tag by growUpPoint band, below 1.3, below 1.8, or 1.8 and up; for example 1.5
    /// takes the middle tag, and the value is shown with two decimals after a newline.
    /// </summary>
    internal string GrowPoint()
    {
        string color = "\n";
        if (this.growUpPoint < 1.3)
        {
            color += "[BEBEBE]";
        }
        else if (this.growUpPoint < 1.8)
        {
            color += "[66CDAA]";
        }
        else
        {
            color += "[B22222]";
        }
        return Localization.instance.Get("BagWin_Gp") + color + this.growUpPoint.ToString("F2");
    }

    /// <summary>
    /// Builds four lines, each a label, the base stat, then a plus sign and the stone bonus for
    /// that stat's slot; for example phyAttack 50 with a 20 stone in slot one shows 50 followed by
    /// +10.
    /// </summary>
    internal string PropertyDesc()
    {
        string desc = string.Empty;
        string hpLabel = Localization.instance.Get("RoleWin_Hp");
        string mpLabel = Localization.instance.Get("RoleWin_Mp");
        string atnLabel = Localization.instance.Get("RoleWin_Atn");
        string intLabel = Localization.instance.Get("RoleWin_Int");
        desc += atnLabel;
        desc += this.phyAttack;
        desc = desc + "[00FF00]+" + this.phyAttack * (this.GetStoneAdd(SlotIndex.SlotOne) / 100f);
        desc += "\n[FFFFFF]";
        desc += intLabel;
        desc += this.magicAttack;
        desc = desc + "[00FF00]+" + this.magicAttack * (this.GetStoneAdd(SlotIndex.SlotTwo) / 100f);
        desc += "\n[FFFFFF]";
        desc += hpLabel;
        desc += this.hp;
        desc = desc + "[00FF00]+" + this.hp * (this.GetStoneAdd(SlotIndex.SlotThree) / 100f);
        desc += "\n[FFFFFF]";
        desc += mpLabel;
        desc += this.mp;
        return desc + "[00FF00]+" + this.mp * (this.GetStoneAdd(SlotIndex.SlotFour) / 100f);
    }

    /// <summary>
    /// Multiplies each base stat by growUpPoint with rounding and raises quality by one, so
    /// repeated calls compound the growth: hp 100 at 1.5 becomes 150, then 225.
    /// </summary>
    internal void AddQuality()
    {
        this.phyAttack = Convert.ToInt32(this.phyAttack * this.growUpPoint);
        this.magicAttack = Convert.ToInt32(this.magicAttack * this.growUpPoint);
        this.hp = Convert.ToInt32(this.hp * this.growUpPoint);
        this.mp = Convert.ToInt32(this.mp * this.growUpPoint);
        this.quality++;
    }

    /// <summary>
    /// A slot is open when its index lies inside the array and its value is anything other than -1.
    /// </summary>
    internal bool IsSlotOpen(SlotIndex SelectSlotIndex)
    {
        int slot = (int)SelectSlotIndex;
        return slot < this.stoneIds.Length && this.stoneIds[slot] != -1;
    }

    /// <summary>
    /// Writes the stone only into an open slot; a slot holding -1 is left as it is and the caller
    /// gets no signal.
    /// </summary>
    public void AddStone(SlotIndex slotIndex, StoneType stoneId)
    {
        if (this.IsSlotOpen(slotIndex))
        {
            this.stoneIds[(int)slotIndex] = (int)stoneId;
        }
    }

    /// <summary>
    /// Reads the slot without a bounds check and maps its value to a localized closed or empty
    /// label or a percent string; a value with no matching case gives an empty string.
    /// </summary>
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

    /// <summary>
    /// Sums bonus percents over all slots, so a StoneOne and a StoneThree give 40; closed, empty or
    /// unknown values add nothing.
    /// </summary>
    public int GetAllStoneAdd()
    {
        int total = 0;
        int slotCount = this.stoneIds.Length;
        for (int i = 0; i < slotCount; i++)
        {
            StoneType stoneType = (StoneType)this.stoneIds[i];
            switch (stoneType)
            {
                case StoneType.StoneOne:
                    total += 10;
                    break;
                case StoneType.StoneTwo:
                    total += 20;
                    break;
                case StoneType.StoneThree:
                    total += 30;
                    break;
                case StoneType.StoneFour:
                    total += 40;
                    break;
                default:
                    break;
            }
        }
        return total;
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

    /// <summary>
    /// Writes 0 whatever the slot held before, and always reports true.
    /// </summary>
    internal bool OpenSlot(SlotIndex slotIndex)
    {
        this.stoneIds[(int)slotIndex] = 0;
        return true;
    }

    /// <summary>
    /// Each Calc method adds the stone percent of its matching slot to the base value; for example
    /// hp 200 with a 30 stone in slot three gives 260.
    /// </summary>
    internal float CalcHp()
    {
        float stoneRate = this.GetStoneAdd(SlotIndex.SlotThree) / 100f;
        return this.hp + this.hp * stoneRate;
    }

    internal float CalcMp()
    {
        float stoneRate = this.GetStoneAdd(SlotIndex.SlotFour) / 100f;
        return this.mp + this.mp * stoneRate;
    }

    internal float CalcPhyAttack()
    {
        float stoneRate = this.GetStoneAdd(SlotIndex.SlotOne) / 100f;
        return this.phyAttack + this.phyAttack * stoneRate;
    }

    internal float CalcMagicAttack()
    {
        float stoneRate = this.GetStoneAdd(SlotIndex.SlotTwo) / 100f;
        return this.magicAttack + this.magicAttack * stoneRate;
    }
}
