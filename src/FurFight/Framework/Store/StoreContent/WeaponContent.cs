/*
 * Builds the weapon page of the store from the PlayFab weapon store, limited to items for the
 * character currently being edited. Each item gets its price, catalog info, an icon from the local
 * database and an owned flag from the player's inventory. Selecting or unlocking an item passes it
 * to EquipmentHelper.SelectWeapon. An unlock is remembered so that a later Select treats that item
 * as owned.
 */
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using FurFight.OtherScripts.GUIExtensions;
using PlayFab.ClientModels;
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;

namespace FurFight.Framework.Store.StoreContent {
    public sealed class WeaponContent : IStoreContent {
        /// <summary>
        /// Id of the last item passed to UnlockItem. Select counts that item as unlocked whether or
        /// not Inventory lists it.
        /// </summary>
        private string lastUnlocked = string.Empty;
        #region IStoreContent
        bool IStoreContent.UpdateCharacterView {
            get { return true; }
        }

        string IStoreContent.CurrentIndex() {
            return Container.Get<EquipmentHelper>().StoreTemporary.SelectedWeaponId;
        }

        IEnumerable<IStoreItem> IStoreContent.Load() {
            PlayFabManager playfabManager = Container.Get<PlayFabManager>();
            
            IEnumerable<PlayFab.ClientModels.StoreItem> contentItems = playfabManager.Stores[GameConstants.WEAPONS_STORE_ID];
            var contents = new List<IStoreItem>();
            // Keeps store items whose ItemId contains the character name after ReplaceWhiteSpace,
            // so the character name must appear in the weapon ids.
            contentItems.Where(
                   c => c.ItemId.Contains(Container.Get<EquipmentHelper>().StoreTemporary.CharacterName.ReplaceWhiteSpace()))
                   .ToList().ForEach(weapon => {
                        var targetItem = playfabManager.Catalog.FirstOrDefault(i => i.ItemId == weapon.ItemId);
                        // Only the first virtual-currency price is used, and its amount is cast to
                        // int.
                        var originalCost = weapon.VirtualCurrencyPrices.FirstOrDefault();
                        var currency = EconomicsHelper.CreateCurrency(originalCost.Key, (int) originalCost.Value);
                        // The first catalog tag is used as the rarity, so each matching catalog
                        // item needs at least one tag.
                        var itemInfo = new StoreItemInfo(targetItem.ItemId, targetItem.DisplayName, targetItem.Description, targetItem.Tags[0], 
                                                        StoreContent.ContentType.Weapon);
                        
                        UnityEngine.Sprite sprite =  UDB.RuntimeInstance.GetTable<CatalogIconRecord>().Records
                                .FirstOrDefault(r => r.ItemId == targetItem.ItemId).Icon;

                        // Owned is true when any inventory entry has the same ItemId.
                        var storeItem =  new StoreItem(currency, itemInfo, sprite, playfabManager.Inventory.Any(i => i.ItemId == weapon.ItemId));
                        contents.Add(storeItem);
                    });
            return contents;
        }

        void IStoreContent.Select(IStoreItem item) {
            // Either condition is enough; otherwise the weapon is selected as locked.
            bool unlocked = lastUnlocked == item.ItemInfo.ItemId || Container.Get<PlayFabManager>().Inventory.Any(i => i.ItemId == item.ItemInfo.ItemId);
            Container.Get<EquipmentHelper>().SelectWeapon(item.ItemInfo.ItemId, unlocked);
        }

        void IStoreContent.UnlockItem(IStoreItem item) {
            lastUnlocked = item.ItemInfo.ItemId;
            Container.Get<EquipmentHelper>().SelectWeapon(item.ItemInfo.ItemId, true);
        }

        void IStoreContent.UpgradeItem(IStoreItem item) {}
        #endregion
    }
}
