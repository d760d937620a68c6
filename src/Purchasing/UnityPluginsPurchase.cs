using System;
using System.Collections.Generic;
using UnityEngine;

namespace Purchasing
{
    /// <summary>
    /// The game's trading items and their purchase state, as the store reports it.
    /// </summary>
    public class UnityPluginsPurchase
    {
        private static UnityPluginsPurchase instance;

        private readonly List<TradingItem> tradingItems = new List<TradingItem>
        {
            new TradingItem(Constants.NO_ADS_TRADING_ITEM_ID)
        };

        /// <summary>
        /// Raised with the product id and true for each purchase the store reports.
        /// </summary>
        public static event Action<string, bool> OnProcessPurchase;

        public static UnityPluginsPurchase Instance
        {
            get
            {
                if (instance == null)
                    instance = new UnityPluginsPurchase();
                return instance;
            }
        }

        public TradingItem GetTradingItem(string id)
        {
            return tradingItems.Find(item => item.Id == id);
        }

        /// <summary>
        /// The store restores the products already bought; each is reported through OnProcessPurchase.
        /// </summary>
        public void InitializePurchasing()
        {
            Debug.Log("Purchasing: initializing");
            AppStore.Initialize(onRestored);
        }

        private void onRestored(string productId)
        {
            TradingItem item = GetTradingItem(productId);
            if (item != null)
                item.Purchased = true;
            if (OnProcessPurchase != null)
                OnProcessPurchase(productId, true);
        }
    }
}
