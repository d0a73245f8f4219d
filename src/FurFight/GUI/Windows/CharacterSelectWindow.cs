/*
 * Runs the character selection menu. On each Show it rebuilds one toggle per character sold in the
 * character store. Only owned characters can be interacted with, and the preview starts on the
 * equipped character. Clicking a character updates currentCharacterName, the preview viewers and
 * the owned toggles. Confirming writes the choice to GameData and EquipmentHelper, raises Chosen
 * and logs analytics events.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using FurFight.GUI.Viewers;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using FurFight.Framework.Analytic;

namespace FurFight.GUI.Windows
{
    public class CharacterSelectWindow : MainMenuWindow
    {
        /// <summary>
        /// Starts with an empty delegate, so Chosen can be invoked with no subscribers.
        /// </summary>
        public event Action<string> Chosen = delegate { };

        [SerializeField]
        private MenuCharacterViewer menuCharacterViewer;

        [SerializeField]
        private CharacterInfoViewer characterInfoViewer;

        [SerializeField]
        private ToggleGroup charactersToggleGroup;

        [SerializeField]
        private ChooseCharacterToggle characterTogglePrefab;

        private string currentCharacterName = string.Empty;

        /// <summary>
        /// Owned characters' toggles keyed by display name. disabledToggles holds the rest, so the
        /// two can be cleared and synced separately.
        /// </summary>
        private Dictionary<string, Toggle> toggles = new Dictionary<string, Toggle>();
        private Dictionary<string, Toggle> disabledToggles = new Dictionary<string, Toggle>();

        public override void Show()
        {
            base.Show();
            // toggles cleanup
            if (toggles.Any())
            {
                foreach (var toggle in toggles)
                {
                    Destroy(toggle.Value.gameObject);
                }
                toggles = new Dictionary<string, Toggle>();
            }

            // disabledToggles cleanup
            if (disabledToggles.Any())
            {
                foreach (var toggle in disabledToggles)
                {
                    Destroy(toggle.Value.gameObject);
                }
                disabledToggles = new Dictionary<string, Toggle>();
            }

            currentCharacterName = Container.Get<EquipmentHelper>().Current().CharacterName;
            var availableCharactersIds = Container.Get<PlayFabManager>().Stores[GameConstants.CHARACTER_STORE_ID].Select(i => i.ItemId);
            // Keeps catalog items whose ItemId appears among the store's items. Each catalog item
            // scans the whole id list.
            var availableCharacters = Container.Get<PlayFabManager>().Catalog.Where(i => availableCharactersIds.Any(c=>c==i.ItemId));
            var sortedAvailableCharacter = SortHelper.SortCharacterList(availableCharacters.ToList());
            sortedAvailableCharacter.ForEach(character =>
            {
                var toggle = Instantiate(characterTogglePrefab);
                // SetParent keeps the world transform by default, so scale and position are copied
                // from the prefab afterwards.
                toggle.transform.SetParent(charactersToggleGroup.transform);
                toggle.transform.localScale = characterTogglePrefab.transform.localScale;
                toggle.transform.localPosition = characterTogglePrefab.transform.localPosition;

                var toggleBehaviour = toggle.GetComponent<Toggle>();
                charactersToggleGroup.RegisterToggle(toggleBehaviour);

                // A character counts as owned when the player's inventory holds an item with the
                // same ItemId.
                var display = Container.Get<PlayFabManager>().Inventory.Any(i => i.ItemId == character.ItemId);

                if (display)
                {
                    // The equipped character's name is compared with the catalog DisplayName,
                    // which is also the dictionary key.
                    toggleBehaviour.isOn = currentCharacterName == character.DisplayName;
                    // Dictionary.Add throws on a duplicate key, so two characters with the same
                    // DisplayName would stop the loop.
                    this.toggles.Add(character.DisplayName, toggleBehaviour);
                }
                else
                {
                    this.disabledToggles.Add(character.DisplayName, toggleBehaviour);
                }
                // Unowned characters stay visible but cannot be toggled.
                toggleBehaviour.interactable = display;
                toggle.Selected += OnCharacterClicked;
                toggle.Display(character.DisplayName);
            });

            // Preview starts on the equipped character read at the start of Show.
            OnCharacterClicked(currentCharacterName);
        }


        /// <summary>
        /// The preview updates only when equipment data exists for the name. Only owned toggles are
        /// synced: the match is turned on, the others off. A name not in toggles leaves every owned
        /// toggle off.
        /// </summary>
        public void OnCharacterClicked(string characterName)
        {
            currentCharacterName = characterName;
            var equipmentData = Container.Get<EquipmentHelper>().GetEquipmentData(currentCharacterName);
            if (equipmentData != null)
            {
                menuCharacterViewer.Show(equipmentData);
                characterInfoViewer.Show(currentCharacterName);
            }

            foreach (var toggle in toggles)
            {
                if (toggle.Key != currentCharacterName)
                {
                    toggle.Value.isOn = false;
                    toggle.Value.interactable = true;
                }
                else
                {
                    toggle.Value.isOn = true;
                    toggle.Value.interactable = true;
                }
            }
        }

        public void OnConfirmButtonClicked()
        {
            // The choice is written to GameData and EquipmentHelper before Chosen fires, so
            // listeners see it already stored.
            Framework.Data.GameData.characterName = currentCharacterName;
            Container.Get<EquipmentHelper>().SelectCharacter(currentCharacterName);
            Chosen(currentCharacterName);

            // Analytics read the character name from StoreTemporary after SelectCharacter, not
            // from currentCharacterName.
            AnalyticsSender.LogEvent("CharacterPlayed", Container.Get<EquipmentHelper>().StoreTemporary.CharacterName, 0);

            AnalyticsSender.LogEvent("HelmetPlayed", Container.Get<EquipmentHelper>().StoreTemporary.CharacterName, Container.Get<EquipmentHelper>().StoreTemporary.SelectedHelmetId);
            AnalyticsSender.LogEvent("WeaponPlayed", Container.Get<EquipmentHelper>().StoreTemporary.CharacterName, Container.Get<EquipmentHelper>().StoreTemporary.SelectedWeaponId);
            AnalyticsSender.LogEvent("SkinPlayed", Container.Get<EquipmentHelper>().StoreTemporary.CharacterName, Container.Get<EquipmentHelper>().StoreTemporary.SelectedSkinId);
            
            // Logs one event per powerup equipped on the chosen character.
            foreach (var powerup in Container.Get<PowerupsHelper>().GetCharacterEquippedPowerups(currentCharacterName))
            {
                AnalyticsSender.LogEvent("PowerupPlayed", Container.Get<EquipmentHelper>().StoreTemporary.CharacterName, powerup.PowerupType);
            }
        }
    }
}
