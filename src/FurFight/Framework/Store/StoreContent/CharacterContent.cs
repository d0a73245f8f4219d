namespace FurFight.Framework.Store.StoreContent
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using PlayFab.ClientModels;
	using ValviLix.UnityDatabase;
	using FurFight.Framework.Constans;
	using FurFight.Framework.Data.Records;
	using FurFight.Framework.EventSystem;
	using FurFight.Framework.Helpers;
	using FurFight.Framework.Managers;
	using FurFight.Framework.Services;
	using GA = FurFight.Framework.Analytic;

	/// <summary>
	/// Character store page; item state comes from the PlayFab store, catalog and inventory.
	/// </summary>
	public sealed class CharacterContent : IStoreContent
	{
		// IStoreContent

		bool IStoreContent.UpdateCharacterView
		{
			get { return true; }
		}

		string IStoreContent.CurrentIndex()
		{
			return Container.Get<EquipmentHelper>().StoreTemporary.CharacterName;
		}

		/// <summary>
		/// Every store entry needs a matching catalog item with at least one tag, a price and an
		/// icon record; any missing one makes this throw. Only the first price is used, truncated
		/// to int.
		/// </summary>
		IEnumerable<IStoreItem> IStoreContent.Load()
		{
			var playfabManager = Container.Get<PlayFabManager>();
			var characters = playfabManager.Stores[GameConstants.CHARACTER_STORE_ID];
			var storeItems = new List<IStoreItem>();
			characters.ToList().ForEach(character =>
			{
				var targetItem = playfabManager.Catalog.FirstOrDefault(i => i.ItemId == character.ItemId);
				var currencyPair = character.VirtualCurrencyPrices.FirstOrDefault();
				var currency = EconomicsHelper.CreateCurrency(currencyPair.Key, (int)currencyPair.Value);

				var itemInfo = new StoreItemInfo(targetItem.ItemId, targetItem.DisplayName, targetItem.Description, targetItem.Tags[0], ContentType.Character);
				var icon = UDB.RuntimeInstance.GetTable<CatalogIconRecord>().Records.FirstOrDefault(r => r.ItemId == targetItem.ItemId).Icon;

				var item = new Store.StoreItem(currency, itemInfo, icon, playfabManager.Inventory.Any(i => i.ItemId == character.ItemId));
				storeItems.Add(item);
			});
			return storeItems;
		}

		void IStoreContent.Select(IStoreItem item)
		{
			// Characters are selected and unlocked by display name, not item id.
			Container.Get<EquipmentHelper>().SelectCharacter(item.ItemInfo.DisplayName);
		}

		void IStoreContent.UnlockItem(IStoreItem item)
		{
			Container.Get<EquipmentHelper>().AddCharacter(item.ItemInfo.DisplayName);
		}

		void IStoreContent.UpgradeItem(IStoreItem item)
		{
			
		}
	}
}
