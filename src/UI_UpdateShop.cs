/*
 * Shop panel that shows the player's gold and item counts and sells items for gold. Each gold
 * purchase reads its price from a localized string, compares it with the current gold, then either
 * calls the matching GameInfoManager purchase and refreshes every label or pushes a "not enough
 * gold" message event. The gold and weapon packs instead pass a product identifier to the billing
 * call and change no state here. Opening the panel refreshes the labels, and each successful gold
 * purchase refreshes them again.
 */
using UnityEngine;

public class UI_UpdateShop : MonoBehaviour {


    /// <summary>
    /// Assigned in the constructor, so it refers to the most recently constructed shop.
    /// </summary>
    public static UI_UpdateShop Instance;
	
	
	/// <summary>
	/// Label references filled in the inspector; UpdateItemInfo writes to every one of them, so
	/// none may be left unassigned.
	/// </summary>
	public UILabel goldNum, bloodBottleNum, manaBottleNum, openSlotNum, levelUpNum, attackStone1Num, attackStone2Num, attackStone3Num, attackStone4Num;
    public UI_UpdateShop()
    {
        Instance = this;
    }
    bool EnableBuyInEditor()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return true;
        return false;
    }

	void  Start ()
    {

	}
    void  OnEnable() 
    {
        UpdateItemInfo();

    }
    void  OnDisable()
    {

    }
    /// <summary>
    /// Rereads all nine values from GameInfoManager each time, so the labels match stored state
    /// after any change.
    /// </summary>
    public void UpdateItemInfo()
    {
        goldNum.text = GameInfoManager.Instance.GetGoldNum().ToString();

        bloodBottleNum.text = GameInfoManager.Instance.GetBloodBottleNum().ToString();

        manaBottleNum.text = GameInfoManager.Instance.GetManaBottleNum().ToString();

        openSlotNum.text = GameInfoManager.Instance.GetOpenSlotNum().ToString();

        levelUpNum.text = GameInfoManager.Instance.GetLevelupStoneNum().ToString();

        attackStone1Num.text = GameInfoManager.Instance.GetAttackStone1Num().ToString();

        attackStone2Num.text = GameInfoManager.Instance.GetAttackStone2Num().ToString();

        attackStone3Num.text = GameInfoManager.Instance.GetAttackStone3Num().ToString();

        attackStone4Num.text = GameInfoManager.Instance.GetAttackStone4Num().ToString();
        
        


    }

    /// <summary>
    /// Passes only a product identifier; gold, stock and labels are not changed or refreshed by
    /// this method.
    /// </summary>
    void BuyGold20000()
    {

        PayCmBilling.Billing("cn.pritavio.thesaints.20000gold");
        
        
    }

    void BuyGold5000()
    {
       
        PayCmBilling.Billing("cn.pritavio.thesaints.5000gold");

        
    }

    void BuyWarriorWeapon()
    {
      
        PayCmBilling.Billing("cn.pritavio.thesaints.weapon_zs01");

        

    }



    void BuySummonerWeapon()
    {
        
        PayCmBilling.Billing("cn.pritavio.thesaints.weapon_zhs01");

        
    }



    void BuyWizardWeapon()
    {
        
        PayCmBilling.Billing("cn.pritavio.thesaints.weapon_fs01");

        
    }

    void BuyBloodBottle()
    {
        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        // Convert.ToInt32 turns a null string into 0 and throws on text that is not an integer, so
        // the "Gold_Blood" entry must hold a plain number.
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_Blood"));

        // Equal amounts are enough: with 200 gold and a cost of 200 the purchase goes ahead, while
        // with 199 the message is shown instead.
        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyBloodBottle(cost);
            // Refreshes after the purchase so the reduced gold and the new bottle count are both
            // shown.
            UpdateItemInfo();     
   
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }
        

    }

    /// <summary>
    /// Sends the localization key, not display text, as the event argument.
    /// </summary>
    void ShowErrInfo(string msg)
    {
        CEventSystem.Instance.PushEvent(GAME_EVENT_ID.GE_SHOW_MSG_KEY, msg);
    }

    /// <summary>
    /// Same check-then-buy flow as the blood bottle, priced by the "Gold_Mana" entry.
    /// </summary>
    void BuyManaBottle()
    {
        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_Mana"));

        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyManaBottle(cost);
            UpdateItemInfo();
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }
    }

    /// <summary>
    /// Same flow, priced by "Gold_OpenSlot".
    /// </summary>
    void BuyOpenSlotStone()
    {
        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_OpenSlot"));

        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyOpenSlotStone(cost);
            UpdateItemInfo();
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }
    }

    void BuyLevelUpStone()
    {
        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_LevelUp"));

        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyLevelUpStone(cost);
            UpdateItemInfo();
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }

    }

    /// <summary>
    /// The four strength stones follow the same flow, each priced by its own "Gold_StoneN" entry.
    /// </summary>
    void BuyStrengthStone1()
    {

        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_Stone1"));

        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyStrengthStone1(cost);
            UpdateItemInfo();
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }
    }

    void BuyStrengthStone2()
    {
        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_Stone2"));

        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyStrengthStone2(cost);
            UpdateItemInfo();
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }
    }

    void BuyStrengthStone3()
    {
        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_Stone3"));

        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyStrengthStone3(cost);
            UpdateItemInfo();
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }

    }

    void BuyStrengthStone4()
    {
        int goldNum1 = GameInfoManager.Instance.GetGoldNum();
        int cost = System.Convert.ToInt32(Localization.instance.Get("Gold_Stone4"));

        if (goldNum1 >= cost)
        {
            GameInfoManager.Instance.BuyStrengthStone4(cost);
            UpdateItemInfo();
        }
        else
        {
            ShowErrInfo("Msg_NoEnoughGold");
        }
    }
}
