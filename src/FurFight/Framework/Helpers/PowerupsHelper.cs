/*
 * Keeps each character's power-ups and equipped power-ups, with level, unlocked and active flags,
 * in one CharactersPowerupsData object. The constructor restores it from PlayerPrefs through
 * SaverAndLoader, or, when nothing is saved, builds it from the PlayFab catalog and inventory held
 * by PlayFabManager. Dispose writes it back under the same key. The public methods find a
 * character's entry by display name and change its PowerupData items in place, so callers holding
 * those items see later changes. Replace and ReplaceEquippedPowerup also set the Selected
 * properties for callers to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Data.CharactersData.PowerupsData;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using FurFight.Gameplay.Abilities;
using FurFight.OtherScripts.GUIExtensions;
using PlayFab.ClientModels;

namespace FurFight.Framework.Helpers
{
	public sealed class PowerupsHelper : IDisposable, IService
	{
		/// <summary>
		/// PlayerPrefs key under which the whole CharactersPowerupsData is stored as JSON; the
		/// constructor checks it and SaveAll writes it.
		/// </summary>
		private const string POWERUPS_KEY = "UserPowerups";

		private CharactersPowerupsData charactersPowerupsData;

		/// <summary>
		/// Deferred LINQ query over one character's Powerups, so each enumeration re-reads the
		/// Activity flags as they stand at that moment.
		/// </summary>
		private IEnumerable<string> AIPowerups;

		/// <summary>
		/// Written by Replace and ReplaceEquippedPowerup; SetEquippedPowerup also writes
		/// SelectedEquippedPowerup.
		/// </summary>
		public string SelectedPowerup { get; set; }
		public string SelectedEquippedPowerup { get; set; }

		Type IService.ServiceType
		{
			get { return typeof(PowerupsHelper); }
		}

		public PowerupsHelper()
		{
			// Saved data takes precedence; the catalog is only read when nothing has been stored
			// under the key yet.
			if (SaverAndLoader.HasData(POWERUPS_KEY))
			{
				charactersPowerupsData = SaverAndLoader.Load<CharactersPowerupsData>(POWERUPS_KEY);
			}
			else
			{
				var playfabManager = Container.Get<PlayFabManager>();
				// Each catalog item whose ItemId contains the character keyword becomes one
				// CharacterPowerupsData, named by the item's DisplayName.
				var characters = playfabManager.Catalog.Where(i => i.ItemId.Contains(GameConstants.CHARACTER_KEYWORD));
				var charactersData = new List<CharacterPowerupsData>();
				characters.ToList().ForEach(character =>
				{
					// Only level-1 catalog entries are taken, judged by the last character of
					// ItemId being the digit 1, so each power-up appears once; a non-digit last
					// character makes int.Parse throw FormatException. This query does not use the
					// character, so every character gets the same set.
					var powerups = playfabManager
						.Catalog
						.Where(i => i.ItemId.Contains(GameConstants.POWERUP_KEYWORD) && int.Parse(i.ItemId.LastOrDefault().ToString()) == 1);

					var characterPowerups = new List<PowerupData>();
					var characterEquippedPowerups = new List<PowerupData>();

					// Same level-1 filter, limited to ItemIds containing one of the
					// DEFAULT_POWERUPS entries; these seed the equipped list.
					var defautPowerups = playfabManager.Catalog
						.Where(i => GameConstants.DEFAULT_POWERUPS.Any(s => i.ItemId.Contains(s)) &&
						int.Parse(i.ItemId.LastOrDefault().ToString()) == 1);

					powerups.ToList().ForEach(powerup =>
					{
						var maxLevel = 0;
						// The owned level is the highest trailing digit among inventory items
						// sharing the power-up's ItemClass: items ending in 1 and 3 give 3, and no
						// items give 0.
						var inventoryPowerups = playfabManager.Inventory.Where(i => i.ItemClass == powerup.ItemClass);
						if (inventoryPowerups.Any())
						{
							var level = maxLevel;
							inventoryPowerups.ToList().ForEach(p =>
							{
								level = int.Parse(p.ItemId.Last().ToString());
								if (level > maxLevel)
								{
									maxLevel = level;
								}
							});
						}
						// The ItemClass passed through ReplaceWhiteSpace becomes the PowerupType
						// string that every later lookup compares against.
						characterPowerups.Add(Create(powerup.ItemClass.ReplaceWhiteSpace(), maxLevel));
					});

					defautPowerups.ToList().ForEach(powerup =>
					{
						var maxLevel = 0;
						var inventoryPowerups = playfabManager.Inventory.Where(i => i.ItemClass == powerup.ItemClass);
						if (inventoryPowerups.Any())
						{
							var level = maxLevel;
							inventoryPowerups.ToList().ForEach(p =>
							{
								level = int.Parse(p.ItemId.Last().ToString());
								if (level > maxLevel)
								{
									maxLevel = level;
								}
							});
						}
						characterEquippedPowerups.Add(Create(powerup.ItemClass.ReplaceWhiteSpace(), maxLevel));
					});

					charactersData.Add(new CharacterPowerupsData
					{
						CharacterName = character.DisplayName,
						Powerups = characterPowerups,
						EquippedPowerups = characterEquippedPowerups
					});
				});

				charactersPowerupsData = new CharactersPowerupsData
				{
					CharactersData = charactersData
				};
			}

			// Picks one character's data via SelectRandom and keeps the types of its active
			// power-ups for GetAIPowerups.
			AIPowerups = charactersPowerupsData
				.CharactersData
				.SelectRandom()
				.Powerups
				.Where(powerup => powerup.Activity)
				.Select(p => p.PowerupType);
		}

		/// <summary>
		/// Saving happens only here, so changes made through this helper reach PlayerPrefs only
		/// when the service is disposed.
		/// </summary>
		void IDisposable.Dispose()
		{
			SaveAll();
		}

		public void Replace(string characterName, string currentPowerup, string targetPowerup)
		{
            // Swapping is refused while the character has any locked power-up.
            if (targetPowerup == currentPowerup
                || charactersPowerupsData.CharactersData.FirstOrDefault(d => d.CharacterName == characterName).Powerups.Any(p => p.Unlocked == false))
                return;

            // Every power-up is made active, then only the current one is deactivated, so
            // GetCharacterPowerups, which filters on Activity, lists all but the one being swapped
            // out.
            var characterPowerups = charactersPowerupsData.CharactersData.FirstOrDefault(d => d.CharacterName == characterName).Powerups;
            characterPowerups.ForEach(p => p.Activity = true);
            var currentPowerupData = GetPowerupData(characterName, currentPowerup);
            currentPowerupData.Activity = false;

            SelectedPowerup = targetPowerup;
		}

		public void ReplaceEquippedPowerup(string characterName, string currentPowerup, string targetPowerup)
		{
			if (targetPowerup == currentPowerup 
				|| charactersPowerupsData.CharactersData.FirstOrDefault(c => c.CharacterName == characterName).Powerups.Any(p => p.Unlocked == false)
				|| charactersPowerupsData.CharactersData.FirstOrDefault(c => c.CharacterName == characterName).EquippedPowerups
					.Any(p=>p.PowerupType.ToString() == targetPowerup))
				return;

			// The equipped slot holding currentPowerup is overwritten field by field with the
			// target's values, so the slot keeps its position and the list its count. If no slot
			// holds currentPowerup the lookup returns null and the assignment throws
			// NullReferenceException.
			var currentEquippedPowerup = GetEquippedPowerupData(characterName, currentPowerup);
			var targetPowerupData = GetPowerupData(characterName, targetPowerup);
			currentEquippedPowerup.PowerupType = targetPowerupData.PowerupType;
			currentEquippedPowerup.PowerupLevel = targetPowerupData.PowerupLevel;
			currentEquippedPowerup.Activity = targetPowerupData.Activity;
			currentEquippedPowerup.Unlocked = targetPowerupData.Unlocked;

			SelectedPowerup = targetPowerup;
			SelectedEquippedPowerup = targetPowerup;
		}

		public PowerupData GetEquippedPowerupData(string characterName, AbilityTypes powerupType)
		{
			return GetEquippedPowerup(characterName, powerupType.ToString());
		}

		public PowerupData GetEquippedPowerupData(string characterName, string powerupType)
		{
            return GetEquippedPowerup(characterName, powerupType);
		}

		public PowerupData GetPowerupData(string characterName, AbilityTypes powerupType)
		{
			return GetPowerup(characterName, powerupType.ToString());
		}

        public PowerupData GetPowerupData(string characterName, string powerupType)
		{
            return GetPowerup(characterName, powerupType);
		}

		public void Upgrade(string characterName, string powerupsType)
		{
			// Raises the level by one with no upper bound and no unlocked check; the Unlocked flag
			// is left as it is.
			GetPowerup(characterName, powerupsType).PowerupLevel++;
		}

		public void Unlock(string characterName, string powerupsType)
		{
			var data = GetPowerup(characterName, powerupsType);
			// A locked power-up at level 0 becomes unlocked at level 1; Activity is not changed
			// here.
			data.PowerupLevel++;
			data.Unlocked = true;
		}

		public void SetEquippedPowerup(string characterName)
		{
			var characterData = charactersPowerupsData.CharactersData.FirstOrDefault(data => data.CharacterName == characterName);
			// Uses the first equipped slot; an empty EquippedPowerups list makes the indexer throw
			// ArgumentOutOfRangeException.
			SelectedEquippedPowerup = characterData.EquippedPowerups[0].PowerupType;
		}

		public int PowerupLevel(string characterName, AbilityTypes powerupType)
		{
			return GetPowerup(characterName, powerupType.ToString()).PowerupLevel;
		}

        public IEnumerable<PowerupData> GetCharacterPowerups(string characterName)
        {
            // Returns a deferred filter over active power-ups only, whereas AvailablePowerups
            // returns the full list including inactive ones.
            return charactersPowerupsData.CharactersData.FirstOrDefault(data => data.CharacterName == characterName).Powerups.Where(powerup => powerup.Activity);
        }

        public IEnumerable<PowerupData> GetCharacterEquippedPowerups(string characterName)
        {
            return charactersPowerupsData.CharactersData.FirstOrDefault(data => data.CharacterName == characterName).EquippedPowerups;
        }

        public IEnumerable<string> GetAIPowerups()
        {
            return AIPowerups;
        }

        public IEnumerable<PowerupData> AvailablePowerups(string characterName)
        {
            return charactersPowerupsData.CharactersData.FirstOrDefault(data => data.CharacterName == characterName).Powerups;
        }

		private PowerupData GetEquippedPowerup(string characterName, string powerupsType)
		{
			var characterData = charactersPowerupsData.CharactersData.FirstOrDefault(data => data.CharacterName == characterName);
			// An unknown character name gives null from FirstOrDefault and the member access
			// throws NullReferenceException; an unknown type returns null to the caller.
			return characterData.EquippedPowerups.FirstOrDefault(powerup => powerup.PowerupType == powerupsType);
		}

		private PowerupData GetPowerup(string characterName, string powerupsType)
		{
			var characterData = charactersPowerupsData.CharactersData.FirstOrDefault(data => data.CharacterName == characterName);
			return characterData.Powerups.FirstOrDefault(powerup => powerup.PowerupType == powerupsType);
		}

		private PowerupData Create(string powerupType, int level)
		{
			// A level above zero means the power-up is owned, so it starts both unlocked and
			// active; level 0 leaves it locked and inactive.
			return new PowerupData
			{
				PowerupType = powerupType,
				Activity = level > 0,
				Unlocked = level > 0,
				PowerupLevel = level
			};
		}

		private void SaveAll()
		{
			SaverAndLoader.Save(POWERUPS_KEY, charactersPowerupsData);
		}
	}
}
