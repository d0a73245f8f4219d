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
	using FurFight.Framework.Data.CharactersData.PowerupsData;
	using FurFight.Framework.Data.Records;
	using FurFight.Framework.EventSystem;
	using FurFight.Framework.Helpers;
	using FurFight.Framework.Managers;
	using FurFight.Framework.Services;
	using GA = FurFight.Framework.Analytic;

	/// <summary>
	/// One store entry per powerup type the character has, showing the next level to buy.
	/// </summary>
	public sealed class PowerupContent : IStoreContent
	{
		// IStoreContent

		bool IStoreContent.UpdateCharacterView
		{
			get { return false; }
		}

		/// <summary>
		/// Stores a display name, not an index.
		/// </summary>
		string currentIndex = string.Empty;

		string IStoreContent.CurrentIndex()
		{
			return this.currentIndex;
		}

		IEnumerable<IStoreItem> IStoreContent.Load()
		{
			var playfabManager = Container.Get<PlayFabManager>();
			var characterName = Container.Get<EquipmentHelper>().StoreTemporary.CharacterName;
			var powerups = Container.Get<PowerupsHelper>().AvailablePowerups(characterName);
			var iconsRecords = UDB.RuntimeInstance.GetTable<AbilitiesIconRecord>().Records;
			var storeItems = new List<IStoreItem>();
			powerups.Select(p => p.PowerupType).ToList().ForEach(powerup =>
			{
				var itemClass = powerup.SplitCamelCase();
				// Catalog items of a class are ordered by the last digit of their id alone, so
				// levels must end in one digit 0-9; a non-digit ending makes int.Parse throw.
				var items = playfabManager.Catalog.Where(i => i.ItemClass == itemClass).OrderBy(c => int.Parse(c.ItemId.Last().ToString()));

				//first non-purchased item of current class
				var targetItem = items.FirstOrDefault(c => !playfabManager.Inventory.Any(i => i.ItemId == c.ItemId));
				// An unowned level remaining means there is more to buy; with every level owned
				// the last one is shown instead.
				var isLocked = targetItem != null;
				//last purchased item of current class
				targetItem = targetItem ?? items.Last();
				// Unlocked means any level of this class is owned, so owning level 1 while level 2
				// is shown still counts as unlocked.
				var isUnlocked = playfabManager.Inventory.Any(i => i.ItemClass == targetItem.ItemClass);

				var currencyPair = targetItem.VirtualCurrencyPrices.FirstOrDefault();
				var currency = EconomicsHelper.CreateCurrency(currencyPair.Key, (int)currencyPair.Value);

				var itemInfo = new StoreItemInfo(targetItem.ItemId, targetItem.DisplayName, targetItem.Description, targetItem.Tags[0], ContentType.Powerup);
				var icon = iconsRecords.FirstOrDefault(p => p.AbilityType.ToString() == targetItem.DisplayName.ReplaceWhiteSpace()).Icon;

				var item = new Store.StoreItem(currency, itemInfo, icon, isUnlocked, isLocked);
				storeItems.Add(item);
			});

			// The first load selects the first item; with no powerups FirstOrDefault returns null
			// and this throws.
			if (string.IsNullOrEmpty(this.currentIndex))
			{
				this.currentIndex = storeItems.FirstOrDefault().ItemInfo.DisplayName;
			}

			return storeItems;
		}

		void IStoreContent.Select(IStoreItem item)
		{
			this.currentIndex = item.ItemInfo.DisplayName;
			
			// With no powerup selected yet, this item is only recorded as selected; otherwise it
			// replaces the equipped one.
			if (string.IsNullOrEmpty(Container.Get<PowerupsHelper>().SelectedPowerup))
			{
				Container.Get<PowerupsHelper>().SelectedPowerup = this.currentIndex;
				return;
			}

			Container.Get<PowerupsHelper>().ReplaceEquippedPowerup(Container.Get<EquipmentHelper>().Current().CharacterName, 
				Container.Get<PowerupsHelper>().SelectedEquippedPowerup.ReplaceWhiteSpace(), 
				item.ItemInfo.DisplayName.ReplaceWhiteSpace());
		}

		void IStoreContent.UnlockItem(IStoreItem item)
		{
			Container.Get<PowerupsHelper>().Unlock(Container.Get<EquipmentHelper>().Current().CharacterName, item.ItemInfo.DisplayName.ReplaceWhiteSpace());
		}

		void IStoreContent.UpgradeItem(IStoreItem item)
		{
			Container.Get<PowerupsHelper>().Upgrade(Container.Get<EquipmentHelper>().Current().CharacterName, item.ItemInfo.DisplayName.ReplaceWhiteSpace());
		}
	}
}
