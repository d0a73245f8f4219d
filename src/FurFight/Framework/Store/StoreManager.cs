/*
 * Routes store requests to one content handler per content type and remembers which category is
 * current. GetContent(type) or ChangeCategory must run before the calls that take no type, or they
 * throw on the null category. Purchases go through PlayFabManager. On success the caller gets an
 * unlocked copy of the item, the current category is told, and quest progress is reported.
 * Inventory updates push the virtual currency into EconomicsHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Economics;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using FurFight.Framework.Social;
using FurFight.Framework.Store.StoreContent;
using UnityEngine;

namespace FurFight.Framework.Store {
    public sealed class StoreManager : IService {
        private IStoreContent currentCategory;

        public StoreManager() {
            // The listener is added once per StoreManager and is never removed here.
            EventHolder.Dispatcher.AddListener(GlobalEvents.InventoryUpdated, OnInventoryUpdated);
        }

        /// <summary>
        /// Keys are the only valid categories. A type missing here makes GetContent(type) and
        /// ChangeCategory throw KeyNotFoundException.
        /// </summary>
        public readonly Dictionary<ContentType, IStoreContent> categories= new Dictionary<ContentType, IStoreContent> {
                    {ContentType.Character, new CharacterContent()}, 
                    {ContentType.Weapon, new WeaponContent()}, 
                    {ContentType.Helmet, new HelmetsContent()}, 
                    {ContentType.Powerup, new PowerupContent()}, 
                    {ContentType.Skin, new SkinsContent()}
                };

        #region IStoreManager
        Type IService.ServiceType { get { return typeof(StoreManager); } }

        public IEnumerable<IStoreItem> GetContent(ContentType contentType) {
            // Sets the current category as a side effect, so later Select and TryUnlock calls go
            // to it.
            currentCategory = categories[contentType];
            return currentCategory.Load();
        }

        public void ChangeCategory(ContentType target) {
            // Switches the category without loading anything.
            currentCategory = categories[target];
        }

        public IEnumerable<IStoreItem> GetContent() {
            return currentCategory.Load();
        }

        public string CurrentIndex() {
            return currentCategory.CurrentIndex();
        }

        public bool UpdateCharacterView() {
            return currentCategory.UpdateCharacterView;
        }

        public void Select(IStoreItem storeItem) {
            currentCategory.Select(storeItem);
        }

        public void TryUpgrade(IStoreItem storeItem, Action<IStoreItem> onSuccess, Action onError = null) {
            // Upgrading is a plain purchase at the item's current price, the same as unlocking.
            TryUnlock(storeItem, onSuccess, onError);
        }

        public void TryUnlock(IStoreItem storeItem, Action<IStoreItem> onSuccess, Action onError = null) {
            Container.Get<PlayFabManager>().PurchaseItem(
                storeItem.Currency.CurrencyCode,
                storeItem.ItemInfo.ItemId,
                storeItem.Currency.Current,
                () => {
                    // The caller receives a new item with unlocked true; the passed-in item is not
                    // changed. The current category is read when this callback runs, not when
                    // TryUnlock was called, and it is told after onSuccess returns.
                    onSuccess( new StoreItem(storeItem.Currency, storeItem.ItemInfo, storeItem.ItemImage, true, storeItem.Upgradable));
                    currentCategory.UnlockItem(storeItem);
                    
                    Container.Get<QuestsManager>().ReportProgress("Quest0012");
                },onError);
        }
        #endregion

        private void OnInventoryUpdated() {
            EconomicsHelper.UpdateEconomimcs(Container.Get<PlayFabManager>().VirtualCurrency);
        }
    }
}
