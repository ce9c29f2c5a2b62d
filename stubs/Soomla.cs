// Stand-in for the Soomla store plug-in (com.soomla.unity). It takes the store's assets and never
// reports a purchase: no market is reached, so OnMarketPurchase is never raised here.
using System;
using System.Collections.Generic;

namespace com.soomla.unity
{
    public interface IStoreAssets
    {
    }

    public static class StoreController
    {
        /// <summary>
        /// Does nothing here, whereas the real StoreController sets up the store and its market
        /// billing from these assets.
        /// </summary>
        public static void Initialize(IStoreAssets storeAssets)
        {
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

        public MarketItem(string productId, Consumable isConsumable, double price)
        {
        }
    }

    public abstract class PurchaseType
    {
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public PurchaseWithMarket(MarketItem marketItem)
        {
        }

        public PurchaseWithMarket(string productId, double price)
            : this(new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price))
        {
        }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
        }
    }

    public class VirtualItem
    {
        public string ItemId { get; set; }

        /// <summary>
        /// Only the item id is kept here, while the real item also keeps its name and description.
        /// </summary>
        public VirtualItem(string name, string description, string itemId)
        {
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
        public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
        }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        /// <summary>
        /// The currency amount and currency item id are dropped here, while the real pack keeps
        /// them.
        /// </summary>
        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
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
        public VirtualCategory(string name, List<string> goodItemIds)
        {
        }
    }
}
