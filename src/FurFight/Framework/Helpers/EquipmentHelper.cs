/*
 * Keeps each character's chosen weapon, skin and helmet ids. On first run, when nothing is saved
 * under the key, it builds one entry per character item in the PlayFab inventory. Two records
 * matter: the stored Current entry, and StoreTemporary, a separate copy for whichever character is
 * being previewed. The Select methods always change the preview, but change Current only for the
 * same character and an unlocked item. Disposing writes Current back into the list and saves it.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Data.CharactersData.EquipmentData;
using FurFight.Framework.Services;
using FurFight.OtherScripts.GUIExtensions;
using PlayFab.ClientModels;
using System;
using System.Linq;
using System.Collections.Generic;
using PlayFab;
using FurFight.Framework.Managers;
using Photon;
using UnityEngine;


namespace FurFight.Framework.Helpers
{
	public sealed class EquipmentHelper : IDisposable , IService {

		const string EQUIPMENT_KEY = "UserEquipments";

		private CharactersEquipmentData charactersEquipmentData;

		public EquipmentHelper(){			
			if (SaverAndLoader.HasData (EQUIPMENT_KEY)) {
				charactersEquipmentData = SaverAndLoader.Load<CharactersEquipmentData> (EQUIPMENT_KEY);
			}else{
				charactersEquipmentData = new CharactersEquipmentData ();
				// Each AddCharacter call makes its new entry Current, so after this loop Current
				// is the last character item found.
				var characters = Container.Get<PlayFabManager> ().Inventory.Where(i => i.ItemId.Contains(GameConstants.CHARACTER_KEYWORD));
				characters.ToList ().ForEach (c => {
					AddCharacter (c.DisplayName);
				});
			}
			// Create returns a fresh object with the stored ids copied in, so editing the preview
			// leaves stored entries alone.
			StoreTemporary = Create (Current ().CharacterName);
		}

		Type IService.ServiceType {
			get {
				return typeof(EquipmentHelper);
			}
		}		

		public CharacterEquipmentData StoreTemporary{ get; set; }		

		public void AddCharacter(string characterName){
			var newData = Create (characterName);
			if (charactersEquipmentData.CharactersData == null) {
				charactersEquipmentData.CharactersData = new List<CharacterEquipmentData> ();
			}
			charactersEquipmentData.CharactersData.Add (newData);
			charactersEquipmentData.Current = newData;
		}

		public void SelectCharacter(string characterName){	
			
			// Only a name matching an inventory item's DisplayName becomes Current; any other name
			// is still previewed below.
			if (Container.Get<PlayFabManager> ().Inventory.Any (i => i.DisplayName == characterName)) {

				var equipmentData = charactersEquipmentData.CharactersData.FirstOrDefault (d => d.CharacterName == characterName);

				if (equipmentData == null) {
					AddCharacter (characterName);
				} else {
					charactersEquipmentData.Current = equipmentData;
				}
			}
			StoreTemporary = Create (characterName);
		}

		public void SelectWeapon (string equipmentId, bool isUnlocked) {
			// When the preview shows another character or the item is locked, the choice stays in
			// the preview only.
			if (charactersEquipmentData.Current.CharacterName == StoreTemporary.CharacterName && isUnlocked) {
				charactersEquipmentData.Current.SelectedWeaponId = equipmentId;
			}
			StoreTemporary.SelectedWeaponId = equipmentId;
		}

		public void SelectSkin (string equipmentId, bool isUnlocked) {
			if (charactersEquipmentData.Current.CharacterName == StoreTemporary.CharacterName && isUnlocked) {
				charactersEquipmentData.Current.SelectedSkinId = equipmentId;
			}
			StoreTemporary.SelectedSkinId = equipmentId;
		}

		public void SelectHelmet (string equipmentId, bool isUnlocked) {	
			if (charactersEquipmentData.Current.CharacterName == StoreTemporary.CharacterName && isUnlocked) {
				charactersEquipmentData.Current.SelectedHelmetId = equipmentId;
			}
			StoreTemporary.SelectedHelmetId = equipmentId;
		}

		public CharacterEquipmentData GetEquipmentData(string characterName){
			return charactersEquipmentData.CharactersData.FirstOrDefault (d => d.CharacterName == characterName);
		}

		public CharacterEquipmentData Current(){			
			return charactersEquipmentData.Current;
		}

		/// <summary>
		/// With a stored entry for the name, copies its three ids. Otherwise it takes the first
		/// inventory item whose ItemId holds the weapon or skin keyword and the ReplaceWhiteSpace
		/// form of the name, or an empty string if none match; the helmet starts empty.
		/// </summary>
		CharacterEquipmentData Create(string characterName){
			if (charactersEquipmentData != null && 
			    charactersEquipmentData.CharactersData != null) {
				var existData = charactersEquipmentData.CharactersData.FirstOrDefault (c => c.CharacterName == characterName);
				if (existData != null) {
					return new CharacterEquipmentData () {
						CharacterName = characterName,
						SelectedWeaponId = existData.SelectedWeaponId,
						SelectedHelmetId = existData.SelectedHelmetId,
						SelectedSkinId = existData.SelectedSkinId
					};
				}
			}
			var inventory = Container.Get<PlayFabManager> ().Inventory;			

			var assetsCharacterName = characterName.ReplaceWhiteSpace ();
			var weapons = inventory.Where (i => i.ItemId.Contains (GameConstants.WEAPON_KEYWORD) && i.ItemId.Contains (assetsCharacterName));
			var skins = inventory.Where (i => i.ItemId.Contains (GameConstants.SKIN_KEYWORD) && i.ItemId.Contains (assetsCharacterName));

			return new CharacterEquipmentData (){
				CharacterName = characterName,
				SelectedWeaponId = weapons == null && !weapons.Any() ? string.Empty : (weapons.FirstOrDefault() ?? (new ItemInstance(){ItemId = string.Empty})).ItemId, 
				SelectedHelmetId = string.Empty,
				SelectedSkinId = skins == null && !skins.Any() ? string.Empty :  (skins.FirstOrDefault() ?? (new ItemInstance(){ItemId = string.Empty})).ItemId
			};
		}

		void SaveAll(){
			// Swaps the stored entry of the same name for Current; with no such entry Remove gets
			// null, changes nothing, and Current is appended.
			charactersEquipmentData.CharactersData.Remove (charactersEquipmentData.CharactersData.FirstOrDefault(data => data.CharacterName == charactersEquipmentData.Current.CharacterName));
			charactersEquipmentData.CharactersData.Add (charactersEquipmentData.Current);

			SaverAndLoader.Save<CharactersEquipmentData> (EQUIPMENT_KEY, charactersEquipmentData);
		}

		/// <summary>
		/// SaveAll runs only here, so choices reach storage when the service is disposed.
		/// </summary>
		void IDisposable.Dispose ()	{
			SaveAll ();
		}
	}
}
