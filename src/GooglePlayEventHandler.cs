/*
 * Routes completed market purchases from the SOOMLA store events to game rewards. The constructor
 * subscribes onMarketPurchase to Events.OnMarketPurchase, so each new instance adds another
 * subscription. The handler matches the item id against five product ids: the two gold packs add
 * 20000 or 5000 gold, the three weapon ids call BonusSystem grant methods, and anything else is
 * only logged; the shop UI is refreshed in every case.
 */
using UnityEngine;
using com.soomla.unity;

public class GooglePlayEventHandler
{
    public GooglePlayEventHandler()
    {
        Events.OnMarketPurchase += onMarketPurchase;
    }

    public void onMarketPurchase(PurchasableVirtualItem marketItem)
    {
        Debug.Log("Enter onMarketPurchase");
        if (marketItem.ItemId == "cn.pritavio.thesaints.20000gold")
        {
            GameInfoManager.Instance.AddGold(20000);
            Debug.Log("purchase success");
        }
        else if (marketItem.ItemId == "cn.pritavio.thesaints.5000gold")
        {
            GameInfoManager.Instance.AddGold(5000);
            Debug.Log("purchase success");
        }
        else if (marketItem.ItemId == "cn.pritavio.thesaints.weapon_zs01")
        {
            BonusSystem.Instance.AddShenQiW01();
            Debug.Log("purchase AddShenQiW01 success");
        }
        else if (marketItem.ItemId == "cn.pritavio.thesaints.weapon_zhs01")
        {
            BonusSystem.Instance.AddShenQiS01();
            Debug.Log("purchase AddShenQiS01 success");
        }
        else if (marketItem.ItemId == "cn.pritavio.thesaints.weapon_fs01")
        {
            BonusSystem.Instance.AddShenQiWi01();
            Debug.Log("purchase AddShenQiWi01 success");
        }
        else
        {
            Debug.Log("Unknow Product ID: " + marketItem.ItemId);
        }
        UI_UpdateShop.Instance.UpdateItemInfo();
    }

    /// <summary>
    /// Only logs; the constructor does not subscribe it to any event.
    /// </summary>
    public void onItemPurchased(PurchasableVirtualItem pvi)
    {
        Debug.Log("Enter onItemPurchased");
    }
}
