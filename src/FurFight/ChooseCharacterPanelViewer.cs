/*
 * Builds the character-selection panel from PlayFab data and keeps the equipped character
 * selected. Show rebuilds one toggle per catalog item whose ItemId is also listed in the character
 * store. Toggles for characters found in the inventory go into `toggles` and can be clicked; the
 * others go into `disabledToggles` and stay locked. Clicking a toggle runs OnCharacterClicked,
 * which previews that character and re-syncs the unlocked toggles. OnConfirmButtonClicked then
 * commits the current name and raises Chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using FurFight.Framework.Services;
using FurFight.Framework.Managers;
using FurFight.Framework.Helpers;
using FurFight.Framework.Data;
using FurFight.Framework.Constans;
using PlayFab.ClientModels;

namespace FurFight
{
    namespace GUI.Viewers
    {
        public sealed class ChooseCharacterPanelViewer : BaseViewer
        {
            [SerializeField]
            private MenuCharacterViewer menuCharacterViewer;

            [SerializeField]
            private CharacterInfoViewer characterInfoViewer;

            [SerializeField]
            private ToggleGroup charactersToggleGroup;

            [SerializeField]
            private ChooseCharacterToggle characterTogglePrefab;

            /// <summary>
            /// Starts as an empty lambda, so Chosen can be raised without a null check even when
            /// nobody subscribed.
            /// </summary>
            public event Action<string> Chosen = (string name) => { };

            private string currentCharacterName = string.Empty;
            /// <summary>
            /// Both maps are keyed by the catalog DisplayName, the same string that
            /// OnCharacterClicked compares against `currentCharacterName`.
            /// </summary>
            private Dictionary<string, Toggle> toggles = new Dictionary<string, Toggle>();
            private Dictionary<string, Toggle> disabledToggles = new Dictionary<string, Toggle>();

            public override void Show()
            {
                base.Show();

                // Show can run many times, so toggle objects from the previous build are destroyed
                // first and the maps are replaced, which keeps toggles from being duplicated.
                if(toggles.Any())
                {
                    foreach(var t in toggles)
                        Destroy(t.Value.gameObject);

                    toggles = new Dictionary<string, Toggle>();
                }

                if(disabledToggles.Any())
                {
                    foreach(var t in disabledToggles)
                        Destroy(t.Value.gameObject);

                    disabledToggles = new Dictionary<string, Toggle>();
                }

                currentCharacterName = Container.Get<EquipmentHelper>().Current().CharacterName;

                // `availableCharactersIds` is a deferred LINQ query, so the store list is
                // enumerated again for each catalog item tested on the next line.
                var availableCharactersIds = Container.Get<PlayFabManager>().Stores[GameConstants.CHARACTER_STORE_ID].Select(i => i.ItemId);
                var availableCharacters = Container.Get<PlayFabManager>().Catalog.Where(i => availableCharactersIds.Any(c => c == i.ItemId));

                availableCharacters.ToList().ForEach(character =>
                {
                    var toggle = Instantiate(characterTogglePrefab);
                    toggle.transform.SetParent(charactersToggleGroup.transform);
                    toggle.transform.localScale = characterTogglePrefab.transform.localScale;
                    toggle.transform.localPosition = characterTogglePrefab.transform.localPosition;

                    var toggleNative = toggle.GetComponent<Toggle>();
                    charactersToggleGroup.RegisterToggle(toggleNative);

                    // Unlocked means the player's inventory holds an item with the same ItemId as
                    // this catalog entry.
                    bool isUnlocked = Container.Get<PlayFabManager>().Inventory.Any(i => i.ItemId == character.ItemId);
                    if(isUnlocked)
                    {
                        toggleNative.isOn = currentCharacterName == character.DisplayName;
                        // Dictionary.Add throws ArgumentException if two unlocked characters share
                        // a DisplayName.
                        toggles.Add(character.DisplayName, toggleNative);
                    }
                    else
                    {
                        disabledToggles.Add(character.DisplayName, toggleNative);
                    }

                    // Locked characters are shown but cannot be selected; OnCharacterClicked only
                    // touches the `toggles` map, so it never re-enables them.
                    toggleNative.interactable = isUnlocked;

                    toggle.Selected += OnCharacterClicked;
                    toggle.Display(character.DisplayName);
                });

                // Selection starts on the equipped character, as the isOn set above.
                OnCharacterClicked(currentCharacterName);
            }

            /// <summary>
            /// The name is stored even when EquipmentHelper has no equipment data for it; in that
            /// case the preview viewers keep showing what they showed before.
            /// </summary>
            public void OnCharacterClicked(string characterName)
            {
                currentCharacterName = characterName;

                var data = Container.Get<EquipmentHelper>().GetEquipmentData(currentCharacterName);
                if(data != null)
                {
                    menuCharacterViewer.Show(data);
                    characterInfoViewer.Show(currentCharacterName);
                }

                // Only the matching key is switched on. If the name matches no unlocked toggle,
                // every toggle ends up off, and each unlocked one is made interactable.
                foreach(var t in toggles)
                    if(t.Key != currentCharacterName)
                    {
                        t.Value.isOn = false;
                        t.Value.interactable = true;
                    }
                    else
                    {
                        t.Value.isOn = true;
                        t.Value.interactable = true;
                    }
            }

            /// <summary>
            /// GameData is set before Chosen is raised, so listeners already see the committed
            /// name.
            /// </summary>
            public void OnConfirmButtonClicked()
            {
                GameData.characterName = currentCharacterName;
                Container.Get<EquipmentHelper>().SelectCharacter(currentCharacterName);
                Chosen(currentCharacterName);
            }
        }

    }
}
