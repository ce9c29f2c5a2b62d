/*
 * Bridges shop purchases to Android Java calls and back. Start stores the singleton and fetches
 * the current activity; BuyItem calls the activity's BuyItem method with the product id, a fixed
 * label, a display name and a whole number chosen per product, ignoring unknown ids.
 * PlayVipBuySuccess takes a product id, grants 20000 or 5000 gold or one of three weapons through
 * BonusSystem, and refreshes the shop UI even when the id matches nothing.
 */
using UnityEngine;
public class PayPlayVip : MonoBehaviour
{
    public static PayPlayVip Instance;
    private AndroidJavaObject MainActivity;

    private void Start()
    {
        PayPlayVip.Instance = this;
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        this.MainActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// If Start has not run, MainActivity is null and Call throws. The last argument is 2 for every
    /// product except the 5000 gold pack, which passes 1.
    /// </summary>
    public void BuyItem(string itemId)
    {
        switch (itemId)
        {
            case "cn.pritavio.thesaints.20000gold":
                MainActivity.Call("BuyItem", new object[]
            {
                itemId,
                "Buy",
                "20000 Golds",
                2
            });
                break;
            case "cn.pritavio.thesaints.5000gold":
                MainActivity.Call("BuyItem", new object[]
            {
                itemId,
                "Buy",
                "5000 Golds",
                1
            });
                break;
            case "cn.pritavio.thesaints.weapon_zhs01":
                MainActivity.Call("BuyItem", new object[]
            {
                itemId,
                "Buy",
                "Summoner Weapon",
                2
            });
                break;
            case "cn.pritavio.thesaints.weapon_zs01":
                MainActivity.Call("BuyItem", new object[]
            {
                itemId,
                "Buy",
                "Warrior Weapon",
                2
            });
                break;
            case "cn.pritavio.thesaints.weapon_fs01":
                MainActivity.Call("BuyItem", new object[]
            {
                itemId,
                "Buy",
                "Wizard Weapon",
                2
            });
                break;
        }
    }

    /// <summary>
    /// Uses the same ids and rewards as the Google Play handler; a repeated success call for the
    /// same id grants the reward again, since nothing here records that it was already given.
    /// </summary>
    public void PlayVipBuySuccess(string itemId)
    {
        switch (itemId)
        {
            case "cn.pritavio.thesaints.20000gold":
                GameInfoManager.Instance.AddGold(20000);
                Debug.Log("purchase success");
                break;
            case "cn.pritavio.thesaints.5000gold":
                GameInfoManager.Instance.AddGold(5000);
                Debug.Log("purchase success");
                break;
            case "cn.pritavio.thesaints.weapon_zhs01":
                BonusSystem.Instance.AddShenQiS01();
                Debug.Log("purchase AddShenQiS01 success");
                break;
            case "cn.pritavio.thesaints.weapon_zs01":
                BonusSystem.Instance.AddShenQiW01();
                Debug.Log("purchase AddShenQiW01 success");
                break;
            case "cn.pritavio.thesaints.weapon_fs01":
                BonusSystem.Instance.AddShenQiWi01();
                Debug.Log("purchase AddShenQiWi01 success");
                break;
        }
        UI_UpdateShop.Instance.UpdateItemInfo();
    }
}
