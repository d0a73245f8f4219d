/*
 * Runs the store screen. Category toggles switch the StoreManager category and refill the category
 * view, and choosing an item selects it in the StoreManager and previews it. The unlock and
 * upgrade buttons pass the selected item to the StoreManager and refresh the view from the item it
 * returns. Outside PostProcess, those buttons appear only while the StoreTemporary character name
 * matches the current one. Show rewires each handler and opens on the Character category.
 */
using FurFight.Framework.Helpers;
using FurFight.Framework.Services;
using FurFight.GUI.Viewers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using StoreContentType = FurFight.Framework.Store.StoreContent.ContentType;
using IStoreItem = FurFight.Framework.Store.IStoreItem;
using StoreManager = FurFight.Framework.Store.StoreManager;
using Analytic = FurFight.Framework.Analytic.AnalyticsSender;
using FurFight.OtherScripts.GUIExtensions;

namespace FurFight.GUI.Windows
{
    public sealed class StoreWindow : MainMenuWindow
    {
        #region Variables
        [SerializeField]
        private StoreCategoryViewer storeCategoryView;
        [SerializeField]
        private MenuCharacterViewer storeCharacterViewer;
        [SerializeField]
        private PowerupsViewer powerupsViewer;
        [SerializeField]
        private List<StoreToggle> toggles;
        [SerializeField]
        private Button upgradeButton;
        [SerializeField]
        private Button unlockButton;
        [SerializeField]
        private PurchasesProgressViewer progressViewer;

        /// <summary>
        /// The item last chosen in the category view. It is null after Show until an item is
        /// picked, and the upgrade and unlock handlers read it.
        /// </summary>
        private StoreItemViewer selectedItem;

        /// <summary>
        /// Built from the toggles in Show, so UpdateContent can find the Toggle for each category.
        /// Two toggles with the same ToggleData would make Add throw.
        /// </summary>
        private Dictionary<StoreContentType, Toggle> toggleComponents;
        private StoreContentType currentContentType;
        #endregion

        #region View Methods
        public override void Show()
        {
            base.Show();

            selectedItem = null;

            // Removing listeners before adding keeps exactly one click handler on each button,
            // however often the window is shown.
            unlockButton.onClick.RemoveAllListeners();
            upgradeButton.onClick.RemoveAllListeners();
            unlockButton.onClick.AddListener(OnUnlockButtonClicked);
            upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);

            // Unsubscribing first means repeated Show calls never stack the same handler.
            powerupsViewer.PowerupChosen -= OnPowerupClicked;
            powerupsViewer.PowerupChosen += OnPowerupClicked;

            storeCategoryView.ItemChosen -= OnItemChosen;
            storeCategoryView.ItemChosen += OnItemChosen;

            // A new map each time, because the toggles are added again below.
            toggleComponents = new Dictionary<StoreContentType, Toggle>();
            toggles.ForEach(toggle =>
            {
                toggle.Selected -= UpdateContent;
                toggle.Selected += UpdateContent;

                toggleComponents.Add(toggle.ToggleData, toggle.GetComponent<Toggle>());
            });

            UpdateContent(StoreContentType.Character);
        }
        #endregion

        #region On Click Callbacks
        /// <summary>
        /// Switches to the powerup category if another one is showing, then records the chosen name
        /// as the selected equipped powerup.
        /// </summary>
        private void OnPowerupClicked(string powerupName)
        {
            if (currentContentType != StoreContentType.Powerup)
            {
                UpdateContent(StoreContentType.Powerup);
            }

            Container.Get<PowerupsHelper>().SelectedEquippedPowerup = powerupName;
        }

        /// <summary>
        /// Only items whose display name contains "Powerup" become the selected equipped powerup;
        /// other items are ignored.
        /// </summary>
        private void OnPowerupClickedBottom(StoreItemViewer storeItem)
        {
            if (storeItem.GetData().ItemInfo.DisplayName.Contains("Powerup"))
            {
                Container.Get<PowerupsHelper>().SelectedEquippedPowerup = storeItem.GetData().ItemInfo.DisplayName;
            }
        }

        /// <summary>
        /// Sets both buttons from whether the previewed character is the current one. Non-powerup
        /// categories then restore the equipped items and hide the upgrade button; the powerup
        /// category clears the selection and resets the indicator. The category view is hidden,
        /// switched to the manager's new content and shown again.
        /// </summary>
        private void UpdateContent(StoreContentType contentType)
        {
            EquipmentHelper equipmentHelper = Container.Get<EquipmentHelper>();
            PowerupsHelper powerupsHelper = Container.Get<PowerupsHelper>();

            upgradeButton.gameObject.SetActive(equipmentHelper.Current().CharacterName == equipmentHelper.StoreTemporary.CharacterName);
            unlockButton.gameObject.SetActive(equipmentHelper.Current().CharacterName == equipmentHelper.StoreTemporary.CharacterName);

            currentContentType = contentType;
            Container.Get<StoreManager>().ChangeCategory(contentType);

            storeCategoryView.Hide();

            // For example, choosing Character selects the current helmet, skin and weapon again
            // and turns the powerup indicator off.
            if (contentType != StoreContentType.Powerup)
            {
                equipmentHelper.SelectHelmet(equipmentHelper.Current().SelectedHelmetId, true);
                equipmentHelper.SelectSkin(equipmentHelper.Current().SelectedSkinId, true);
                equipmentHelper.SelectWeapon(equipmentHelper.Current().SelectedWeaponId, true);

                storeCharacterViewer.Hide();

                upgradeButton.gameObject.SetActive(false);

                powerupsViewer.IndicatorActivity(false);
            }
            else
            {
                powerupsHelper.SelectedPowerup = string.Empty;
                powerupsHelper.SetEquippedPowerup(equipmentHelper.Current().CharacterName);
                powerupsViewer.ResetIndicatorPosition();
                powerupsViewer.IndicatorActivity(true);
            }

            storeCategoryView.Show(new StoreCategoryViewer.StoreCategoryViewerData(Container.Get<StoreManager>().CurrentIndex(), Container.Get<StoreManager>().GetContent()));

            // Every other toggle is turned off and made clickable. The current toggle is only made
            // non-interactable, so it cannot be picked again while shown.
            foreach (KeyValuePair<StoreContentType, Toggle> t in toggleComponents)
            {
                if (t.Key != contentType)
                {
                    t.Value.isOn = false;
                    t.Value.interactable = true;
                }
            }
            toggleComponents[currentContentType].interactable = false;
        }

        private void OnItemChosen(StoreItemViewer storeItem)
        {
            EquipmentHelper equipmentHelper = Container.Get<EquipmentHelper>();

            selectedItem = storeItem;

            Container.Get<StoreManager>().Select(storeItem.GetData());

            // PostProcess items depend only on their own unlock and upgrade state. In other
            // categories the previewed character must also be the current one, so an upgradable
            // item previewed on another character shows neither button.
            if (currentContentType == StoreContentType.PostProcess)
            {
                upgradeButton.gameObject.SetActive(storeItem.GetData().IsUnlocked && storeItem.GetData().Upgradable);
                unlockButton.gameObject.SetActive(!storeItem.GetData().IsUnlocked);
            }
            else
            {
                upgradeButton.gameObject.SetActive(storeItem.GetData().IsUnlocked && storeItem.GetData().Upgradable && equipmentHelper.Current().CharacterName == equipmentHelper.StoreTemporary.CharacterName);
                unlockButton.gameObject.SetActive(!storeItem.GetData().IsUnlocked && equipmentHelper.Current().CharacterName == equipmentHelper.StoreTemporary.CharacterName);
            }

            storeCharacterViewer.Show(Container.Get<EquipmentHelper>().StoreTemporary);

            // Powerups are listed only when the previewed character is the current one.
            if (equipmentHelper.Current().CharacterName != equipmentHelper.StoreTemporary.CharacterName)
            {
                powerupsViewer.Hide();
            }
            else
            {
                powerupsViewer.Show(new PowerupsViewer.PowerupsViewerData(Container.Get<PowerupsHelper>().GetCharacterEquippedPowerups(Container.Get<EquipmentHelper>().Current().CharacterName)));
            }
        }

        /// <summary>
        /// Shows progress and passes the selected item to TryUpgrade, whose callback receives the
        /// upgraded item. In the powerup category, the list is rebuilt and the button shows only if
        /// the item can still be upgraded. In other categories, the item viewer is shown again with
        /// the new data and selected.
        /// </summary>
        private void OnUpgradeButtonClicked()
        {
            progressViewer.Show();

            Container.Get<StoreManager>().TryUpgrade(selectedItem.GetData(), upgradedItem =>
            {
                if (currentContentType == StoreContentType.Powerup)
                {
                    UpdateContent(StoreContentType.Powerup);

                    upgradeButton.gameObject.SetActive(upgradedItem.Upgradable);
                    selectedItem.Select();
                }
                else
                {
                    selectedItem.Hide();
                    selectedItem.Show(upgradedItem);
                    selectedItem.Select();
                }

                // The level logged is the last character of the item id parsed as a number; an id
                // ending in 2 logs 2. A last character that is not a digit makes int.Parse throw.
                Analytic.LogEvent("PowerupUpgraded", selectedItem.GetData().ItemInfo.DisplayName.ReplaceWhiteSpace(), int.Parse(upgradedItem.ItemInfo.ItemId[upgradedItem.ItemInfo.ItemId.Length - 1].ToString()));
            }, null);
        }

        /// <summary>
        /// Follows the same flow as an upgrade but through TryUnlock, and logs an asset purchase
        /// with the value 0.
        /// </summary>
        private void OnUnlockButtonClicked()
        {
            progressViewer.Show();

            Container.Get<StoreManager>().TryUnlock(selectedItem.GetData(), unlockedItem =>
            {
                if (currentContentType == StoreContentType.Powerup)
                {
                    UpdateContent(StoreContentType.Powerup);
                    selectedItem.Select();
                }
                else
                {
                    selectedItem.Hide();
                    selectedItem.Show(unlockedItem);
                    selectedItem.Select();
                }

                Analytic.LogEvent("AssetPurchase", selectedItem.GetData().ItemInfo.DisplayName.ReplaceWhiteSpace(), 0);
            }, null);
        }
        #endregion
    }
}
