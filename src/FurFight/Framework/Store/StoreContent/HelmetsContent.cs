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

	/// <summary>
	/// Helmet store page for the character currently in the store view.
	/// </summary>
	public sealed class HelmetsContent : IStoreContent
	{
		/// <summary>
		/// Remembers the last helmet unlocked so Select treats it as owned before the inventory
		/// shows it.
		/// </summary>
		string lastUnlocked = string.Empty;

		// IStoreContent

		bool IStoreContent.UpdateCharacterView
		{
			get { return true; }
		}

		string IStoreContent.CurrentIndex()
		{
			return Container.Get<EquipmentHelper>().StoreTemporary.SelectedHelmetId;
		}

		IEnumerable<IStoreItem> IStoreContent.Load()
		{
			var playfabManager = Container.Get<PlayFabManager>();
			// Spaces are replaced in the name so it matches the character suffix of the item ids.
			var characterName = StringExtensions.ReplaceWhiteSpace(Container.Get<EquipmentHelper>().StoreTemporary.CharacterName);
			var helmets = playfabManager.Stores[GameConstants.HELMETS_STORE_ID];
			var storeItems = new List<IStoreItem>();
			helmets.ToList().ForEach(helmet =>
			{
				var targetItem = playfabManager.Catalog.FirstOrDefault(i => i.ItemId == helmet.ItemId);
				var currencyPair = helmet.VirtualCurrencyPrices.FirstOrDefault();
				var currency = EconomicsHelper.CreateCurrency(currencyPair.Key, (int)currencyPair.Value);

				var itemInfo = new StoreItemInfo(targetItem.ItemId, targetItem.DisplayName, targetItem.Description, targetItem.Tags[0], ContentType.Helmet);
				// Icons are shared across characters: the "-{character}" suffix is removed from
				// the item id before looking one up, so "Helm1-Bob" uses the icon of "Helm1".
				var icon = UDB.RuntimeInstance.GetTable<CatalogIconRecord>().Records.FirstOrDefault(r => r.ItemId == targetItem.ItemId.Replace("-" + characterName, string.Empty)).Icon;
				
				var item = new Store.StoreItem(currency, itemInfo, icon, playfabManager.Inventory.Any(i => i.ItemId == helmet.ItemId));
				storeItems.Add(item);
			});
			return storeItems;
		}

		void IStoreContent.Select(IStoreItem item)
		{
			// Selection is marked unlocked if it was just unlocked here or it is in the inventory.
			var isUnlocked = this.lastUnlocked == item.ItemInfo.ItemId || Container.Get<PlayFabManager>().Inventory.Any(i => i.ItemId == item.ItemInfo.ItemId);
			Container.Get<EquipmentHelper>().SelectHelmet(item.ItemInfo.ItemId, isUnlocked);
		}

		void IStoreContent.UnlockItem(IStoreItem item)
		{
			this.lastUnlocked = item.ItemInfo.ItemId;
			Container.Get<EquipmentHelper>().SelectHelmet(item.ItemInfo.ItemId, true);
		}

		void IStoreContent.UpgradeItem(IStoreItem item)
		{

		}
	}
}
