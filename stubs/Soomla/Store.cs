// Stands in for the Soomla Store SDK (in-app billing): the game's items from its IStoreAssets, balances kept in
// PlayerPrefs, purchases with virtual items (price checked and taken, item given, events raised at once).
// Purchases with the market (real money) always answer unpaid (OnMarketPurchaseCancelled, nothing given), except
// once after a test's own call to SoomlaStore.PayNextMarketPurchase(). Market prices are those the assets write.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
    }

    public class SoomlaStore
    {
        internal static bool payNextMarketPurchase;

        public static void Initialize(IStoreAssets storeAssets) { StoreInfo.SetAssets(storeAssets); }

        // Test hook (only tests call it): the next market purchase is paid.
        public static void PayNextMarketPurchase() { payNextMarketPurchase = true; }

        // Nothing was ever paid through the market here, so nothing is restored.
        public static void RestoreTransactions() { StoreEvents.OnRestoreTransactionsFinished?.Invoke(true); }
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("Not enough " + itemId) { }
    }

    public class VirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId { get; }
        public string ID { get { return ItemId; } }

        protected VirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }

        public int GetBalance() { return PlayerPrefs.GetInt("soomla_balance_" + ItemId, 0); }
        public virtual void Give(int amount) { SetBalance(GetBalance() + amount, amount); }
        public void Take(int amount) { SetBalance(GetBalance() - amount, -amount); }

        protected void SetBalance(int balance, int amountAdded)
        {
            PlayerPrefs.SetInt("soomla_balance_" + ItemId, balance);
            BalanceChanged(balance, amountAdded);
        }

        protected virtual void BalanceChanged(int balance, int amountAdded) { }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
            purchaseType.AssociatedItem = this;
        }

        public void Buy(string payload) { PurchaseType.Buy(payload); }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }

        protected override void BalanceChanged(int balance, int amountAdded) { StoreEvents.OnGoodBalanceChanged?.Invoke(this, balance, amountAdded); }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    // Only its type is asked for (IAPStore lists it among the goods); the game's assets hold none.
    public class SingleUsePackVG : VirtualGood
    {
        public SingleUsePackVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    // Owned once: giving it sets the balance to 1.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }

        public override void Give(int amount) { SetBalance(1, 1 - GetBalance()); }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }

        protected override void BalanceChanged(int balance, int amountAdded) { StoreEvents.OnCurrencyBalanceChanged?.Invoke(this, balance, amountAdded); }
    }

    // Giving a pack gives its amount of its currency.
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        readonly int currencyAmount;
        readonly string currencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
            this.currencyAmount = currencyAmount;
            this.currencyItemId = currencyItemId;
        }

        public override void Give(int amount) { StoreInfo.GetItemByItemId(currencyItemId).Give(amount * currencyAmount); }
    }

    public class VirtualCategory { }

    public abstract class PurchaseType
    {
        public PurchasableVirtualItem AssociatedItem;

        internal abstract void Buy(string payload);
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;
        readonly double price;

        public PurchaseWithMarket(string productId, double price)
        {
            this.price = price;
            // The currency code is always USD here, and the price text is built from the price the
            // assets give; in Soomla both come from the market's own product details.
            MarketItem = new MarketItem { ProductId = productId, MarketCurrencyCode = "USD", MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture) };
        }

        public string GetPrice() { return price.ToString(CultureInfo.InvariantCulture); }

        // The market's dialog answers later: on the next frame when a script buys.
        internal override void Buy(string payload)
        {
            Task.Factory.StartNew(() => Answer(payload), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Current);
        }

        void Answer(string payload)
        {
            if (!SoomlaStore.payNextMarketPurchase)
            {
                StoreEvents.OnMarketPurchaseCancelled?.Invoke(AssociatedItem);
                return;
            }
            SoomlaStore.payNextMarketPurchase = false;
            AssociatedItem.Give(1);
            StoreEvents.OnMarketPurchase?.Invoke(AssociatedItem, payload, new Dictionary<string, string>());
            StoreEvents.OnItemPurchased?.Invoke(AssociatedItem, payload);
        }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        readonly string targetItemId;
        readonly int amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            this.targetItemId = targetItemId;
            this.amount = amount;
        }

        // A price of 0 takes nothing (its item need not be in the store).
        internal override void Buy(string payload)
        {
            if (amount > 0)
            {
                VirtualItem target = StoreInfo.GetItemByItemId(targetItemId);
                if (target.GetBalance() < amount) throw new InsufficientFundsException(targetItemId);
                target.Take(amount);
            }
            AssociatedItem.Give(1);
            StoreEvents.OnItemPurchased?.Invoke(AssociatedItem, payload);
        }
    }

    public class MarketItem
    {
        public string ProductId;
        public string MarketCurrencyCode;
        public string MarketPriceAndCurrency;
    }

    public class StoreInfo
    {
        static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        static readonly Dictionary<string, PurchasableVirtualItem> products = new Dictionary<string, PurchasableVirtualItem>();

        internal static void SetAssets(IStoreAssets storeAssets)
        {
            items.Clear();
            products.Clear();
            foreach (VirtualCurrency currency in storeAssets.GetCurrencies()) items[currency.ItemId] = currency;
            List<PurchasableVirtualItem> purchasables = new List<PurchasableVirtualItem>(storeAssets.GetGoods());
            purchasables.AddRange(storeAssets.GetCurrencyPacks());
            foreach (PurchasableVirtualItem item in purchasables)
            {
                items[item.ItemId] = item;
                if (item.PurchaseType is PurchaseWithMarket market) products[market.MarketItem.ProductId] = item;
            }
        }

        /// <summary>
        /// An id that is not in the assets throws the dictionary's KeyNotFoundException here, where
        /// Soomla throws its VirtualItemNotFoundException.
        /// </summary>
        public static VirtualItem GetItemByItemId(string itemId) { return items[itemId]; }

        /// <summary>
        /// A product id with no market-bought item throws KeyNotFoundException here, where Soomla
        /// throws VirtualItemNotFoundException.
        /// </summary>
        public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId) { return products[productId]; }
    }

    public class StoreEvents
    {
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
        public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static Action<bool> OnRestoreTransactionsFinished;
    }
}
