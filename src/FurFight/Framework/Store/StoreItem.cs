/*
 * Holds one store entry's price, catalog info, icon and locked state. All values are set in the
 * constructor; only the unlocked flag can change afterwards, through the interface setter.
 */
using System;
using FurFight.Framework.Economics;
using UnityEngine;

namespace FurFight.Framework.Store {
    public sealed class StoreItem : IStoreItem {
        /// <summary>
        /// Starts with an empty handler, so invoking it needs no null check.
        /// </summary>
        public event Action StateChanged = () => { };

        private readonly ICurrency currency;
        private readonly StoreItemInfo itemInfo;
        private readonly Sprite sprite;
        /// <summary>
        /// The only mutable field, written through IStoreItem.IsUnlocked.
        /// </summary>
        private bool unlocked;
        private readonly bool upgradable;
        
        public StoreItem(ICurrency currency, StoreItemInfo itemInfo, Sprite sprite, bool unlocked, bool upgradable = false) {
            this.currency = currency;
            this.itemInfo = itemInfo;
            this.sprite = sprite;
            this.unlocked = unlocked;
            this.upgradable = upgradable;
        }

        #region IStoreItem
        ICurrency IStoreItem.Currency {
            get { return currency; }
        }

        StoreItemInfo IStoreItem.ItemInfo {
            get { return itemInfo; }
        }

        Sprite IStoreItem.ItemImage {
            get { return sprite; }
        }

        bool IStoreItem.IsUnlocked {
            get { return unlocked; }
            set { unlocked = value; }
        }

        bool IStoreItem.Upgradable {
            get { return upgradable; }
        }

        /// <summary>
        /// Both calls do nothing. StoreManager.TryUnlock builds a new StoreItem with unlocked set
        /// instead.
        /// </summary>
        void IStoreItem.UnlockItem() {}
        void IStoreItem.UpgradeItem() {}
        #endregion
    }
}
