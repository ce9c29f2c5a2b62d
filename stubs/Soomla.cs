// Stand-in for the Soomla store plug-in (com.soomla.unity). It keeps the store's assets and never
// reports a purchase: no market is reached, so OnMarketPurchase is never raised here.
using System;
using System.Collections.Generic;

namespace com.soomla.unity
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
        NonConsumableItem[] GetNonConsumableItems();
    }

    public static class StoreController
    {
        public static IStoreAssets Assets;

        public static void Initialize(IStoreAssets storeAssets)
        {
            Assets = storeAssets;
        }
    }

    public static class Events
    {
        public static Action<PurchasableVirtualItem> OnMarketPurchase;
    }

    public class MarketItem
    {
        public enum Consumable
        {
            NONCONSUMABLE,
            CONSUMABLE,
        }

        public string ProductId;
        public Consumable IsConsumable;
        public double Price;

        public MarketItem(string productId, Consumable isConsumable, double price)
        {
            ProductId = productId;
            IsConsumable = isConsumable;
            Price = price;
        }
    }

    public abstract class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(MarketItem marketItem)
        {
            MarketItem = marketItem;
        }

        public PurchaseWithMarket(string productId, double price)
            : this(new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price))
        {
        }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }
    }

    public class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId { get; set; }

        public VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId)
        {
        }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class NonConsumableItem : PurchasableVirtualItem
    {
        public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds)
        {
            Name = name;
            GoodItemIds = goodItemIds;
        }
    }
}
