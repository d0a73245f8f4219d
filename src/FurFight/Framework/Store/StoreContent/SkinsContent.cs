namespace FurFight.Framework.Store.StoreContent
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using PlayFab.ClientModels;
	using OtherScripts.GUIExtensions;
	using ValviLix.UnityDatabase;
	using FurFight.Framework.Constans;
	using FurFight.Framework.Data.Records;
	using FurFight.Framework.EventSystem;
	using FurFight.Framework.Helpers;
	using FurFight.Framework.Managers;
	using FurFight.Framework.Services;
	using GA = FurFight.Framework.Analytic;

	public sealed class SkinsContent : IStoreContent
	{
		/// <summary>
		/// Remembers the last skin unlocked so Select treats it as owned before the inventory shows
		/// it.
		/// </summary>
		string lastUnlocked = string.Empty;

		// IStoreContent

		bool IStoreContent.UpdateCharacterView
		{
			get { return true; }
		}

		string IStoreContent.CurrentIndex()
		{
			return Container.Get<EquipmentHelper>().StoreTemporary.SelectedSkinId;
		}

		/// <summary>
		/// Skin store page, filtered to items whose id contains the character's name with spaces
		/// replaced.
		/// </summary>
		IEnumerable<IStoreItem> IStoreContent.Load()
		{
			var playfabManager = Container.Get<PlayFabManager>();
			var skins = playfabManager.Stores[GameConstants.SKINS_STORE_ID];
			var storeItems = new List<IStoreItem>();
			skins.Where(c => c.ItemId.Contains(Container.Get<EquipmentHelper>().StoreTemporary.CharacterName.ReplaceWhiteSpace()))
				.ToList().ForEach(skin =>
			{
				var targetItem = playfabManager.Catalog.FirstOrDefault(i => i.ItemId == skin.ItemId);
				var currencyPair = skin.VirtualCurrencyPrices.FirstOrDefault();
				var currency = EconomicsHelper.CreateCurrency(currencyPair.Key, (int)currencyPair.Value);

				var itemInfo = new StoreItemInfo(targetItem.ItemId, targetItem.DisplayName, targetItem.Description, targetItem.Tags[0], ContentType.Skin);
				// Every skin needs a catalog item with a tag and an icon record under its exact
				// id, or this throws.
				var icon = UDB.RuntimeInstance.GetTable<CatalogIconRecord>().Records.FirstOrDefault(r => r.ItemId == targetItem.ItemId).Icon;

				var item = new Store.StoreItem(currency, itemInfo, icon, playfabManager.Inventory.Any(i => i.ItemId == skin.ItemId));
				storeItems.Add(item);
			});
			return storeItems;
		}

		void IStoreContent.Select(IStoreItem item)
		{
			// Selection is marked unlocked if it was just unlocked here or it is in the inventory.
			var isUnlocked = this.lastUnlocked == item.ItemInfo.ItemId || Container.Get<PlayFabManager>().Inventory.Any(i => i.ItemId == item.ItemInfo.ItemId);
			Container.Get<EquipmentHelper>().SelectSkin(item.ItemInfo.ItemId, isUnlocked);
		}

		void IStoreContent.UnlockItem(IStoreItem item)
		{
			this.lastUnlocked = item.ItemInfo.ItemId;
			Container.Get<EquipmentHelper>().SelectSkin(item.ItemInfo.ItemId, true);
		}

		void IStoreContent.UpgradeItem(IStoreItem item)
		{
			
		}
	}
}
