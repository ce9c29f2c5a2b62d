/*
 * Store asset definition handed to StoreController.Initialize, built from static item objects. It
 * declares one gold currency, five market-bought currency packs (two gold amounts and three
 * weapons), one non-consumable item, one single-use good priced in a virtual item, and one
 * category. Each Get method returns a new array of these static objects, one element each except
 * the five packs.
 */
using System.Collections.Generic;
using com.soomla.unity;

public class GooglePlayStoreAsset : IStoreAssets
{
    public const string GOLD_ITEM_ID = "currency_coin";

    /// <summary>
    /// Its item id is the same string as GOLD_ITEM_ID.
    /// </summary>
    public static VirtualCurrency GOLD = new VirtualCurrency("GOLD", string.Empty, "currency_coin");

    /// <summary>
    /// The product id string appears both as the pack id and in its market purchase, and equals the
    /// id the purchase handlers match on; the amount argument is 20000 here and 5000 in the next
    /// pack.
    /// </summary>
    public static VirtualCurrencyPack GOLD_20000_PACK = new VirtualCurrencyPack("20000Golds", "20000 Golds", "cn.pritavio.thesaints.20000gold", 20000, "Gold_20000", new PurchaseWithMarket("cn.pritavio.thesaints.20000gold", 1.99));

    public static VirtualCurrencyPack GOLD_5000_PACK = new VirtualCurrencyPack("5000Golds", "5000 Golds", "cn.pritavio.thesaints.5000gold", 5000, "Gold_5000", new PurchaseWithMarket("cn.pritavio.thesaints.5000gold", 0.99));

    /// <summary>
    /// Weapon packs carry an amount of 1; the weapon itself is granted by the purchase handlers
    /// through BonusSystem when this product id comes back.
    /// </summary>
    public static VirtualCurrencyPack WarriorWeapon_PACK = new VirtualCurrencyPack("WarriorWeapon", "Warrior Weapon", "cn.pritavio.thesaints.weapon_zs01", 1, "WarriorWeapon", new PurchaseWithMarket("cn.pritavio.thesaints.weapon_zs01", 1.99));

    public static VirtualCurrencyPack SummonerWeapon_PACK = new VirtualCurrencyPack("SummonerWeapon", "Summoner Weapon", "cn.pritavio.thesaints.weapon_zhs01", 1, "WarriorWeapon", new PurchaseWithMarket("cn.pritavio.thesaints.weapon_zhs01", 1.99));

    public static VirtualCurrencyPack WizardWeapon_PACK = new VirtualCurrencyPack("WizardWeapon", "Wizard Weapon", "cn.pritavio.thesaints.weapon_fs01", 1, "WizardWeapon", new PurchaseWithMarket("cn.pritavio.thesaints.weapon_fs01", 1.99));

    public static NonConsumableItem NO_ADDS_NONCONS = new NonConsumableItem("No Ads", "Test purchase of MANAGED item.", "no_ads", new PurchaseWithMarket(new MarketItem("no", MarketItem.Consumable.NONCONSUMABLE, 1.99)));

    public static VirtualGood MUFFINCAKE_GOOD = new SingleUseVG("Fruit Cake", "Customers buy a double portion on each purchase of this cake", "fruit_cake", new PurchaseWithVirtualItem(string.Empty, 225));

    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory("General", new List<string>(new string[]
    {
        "no"
    }));

    /// <summary>
    /// Reports 0 as the asset version on every call.
    /// </summary>
    public int GetVersion()
    {
        return 0;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[]
        {
            GooglePlayStoreAsset.GOLD
        };
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[]
        {
            GooglePlayStoreAsset.MUFFINCAKE_GOOD
        };
    }

    /// <summary>
    /// The five packs are handed to the store in this order.
    /// </summary>
    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        return new VirtualCurrencyPack[]
        {
            GooglePlayStoreAsset.GOLD_20000_PACK,
            GooglePlayStoreAsset.GOLD_5000_PACK,
            GooglePlayStoreAsset.WarriorWeapon_PACK,
            GooglePlayStoreAsset.SummonerWeapon_PACK,
            GooglePlayStoreAsset.WizardWeapon_PACK
        };
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[]
        {
            GooglePlayStoreAsset.GENERAL_CATEGORY
        };
    }

    public NonConsumableItem[] GetNonConsumableItems()
    {
        return new NonConsumableItem[]
        {
            GooglePlayStoreAsset.NO_ADDS_NONCONS
        };
    }
}
