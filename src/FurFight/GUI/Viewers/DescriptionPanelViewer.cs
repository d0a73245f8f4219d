/*
 * Fills a store description panel for one item. Show first hides every optional section and
 * destroys stat rows left from the previous item. It then picks a layout by item type: powerups
 * get level text and stat rows, characters get ability viewers, and every other type gets rarity
 * text. Each layout builds localization text IDs from the item ID. The price section is shown
 * last, and only for locked or upgradable items.
 */
namespace FurFight.GUI.Viewers
{
    using System.Collections.Generic;
    using System.Linq;
    using Framework.Data.Records;
    using Framework.Helpers;
    using Framework.Store;
    using Gameplay.Abilities;
    using Framework.Localization;
    using UnityEngine;
    using UnityEngine.UI;

    public class DescriptionPanelViewer : BaseTargetViewer<IStoreItem>
    {
        [Header("Item description")]
        [SerializeField]
        private LocalizedText _itemTitleText;

        [SerializeField]
        private LocalizedText _itemRarityText;

        [SerializeField]
        private LocalizedText _itemDescriptionText;

        [Header("Item price")]
        [SerializeField]
        private GameObject _itemPriceContainer;

        [SerializeField]
        private CurrencyViewer _itemPriceViewer;

        [Header("Character abilities")]
        [SerializeField]
        private GameObject _characterAbilitiesContainer;

        [SerializeField]
        private AbilityViewer _basicAbilityViewer;

        [SerializeField]
        private AbilityViewer _specialAbilityViewer;

        [Header("Item statistics")]
        [SerializeField]
        private GameObject _itemStatisticsContainer;

        [SerializeField]
        private StoreStatLineViewer _storeStatLineViewerPrefab;

        [SerializeField]
        private GameObject _storeStatLineContentHolder;

        /// <summary>
        /// Stat rows created for the current powerup. Show destroys and clears them before building
        /// new content, so rows never pile up across items.
        /// </summary>
        private List<StoreStatLineViewer> _lineViewers = new List<StoreStatLineViewer>();

        public override void Show(IStoreItem target)
        {
            base.Show(target);                       

            // Every optional section starts hidden, so each content method only turns on what its
            // item type uses and nothing lingers from the previous item.
            _itemRarityText.gameObject.SetActive(false);
            _characterAbilitiesContainer.SetActive(false);
            _itemStatisticsContainer.SetActive(false);
            _itemPriceContainer.SetActive(false);
            // Walks backwards so that RemoveAt never shifts an entry that has not been visited
            // yet.
            for (var i = _lineViewers.Count - 1; i >= 0; i--)
            {
                _lineViewers[i].Hide();
                GameObject.Destroy(_lineViewers[i].gameObject);
                _lineViewers.RemoveAt(i);
            }
            if (target != null)
            {
                // Powerup and Character have their own layouts; every other type, not only
                // helmets, uses the helmet layout.
                switch (target.ItemInfo.ItemType)
                {
                    case Framework.Store.StoreContent.ContentType.Powerup:
                        ShowPowerupContent(target);
                        break;
                    case Framework.Store.StoreContent.ContentType.Character:                 
                        ShowCharacterContent(target);
                        break;
                    default:
                        ShowHelmetContent(target);
                        break;
                }

                // The price appears for items still locked, or for owned items that can still be
                // upgraded.
                if(!target.IsUnlocked || target.Upgradable)
                {
                    _itemPriceContainer.SetActive(true);
                    _itemPriceViewer.Show(target.Currency);
                }
            }
        }

        private void ShowCharacterContent(IStoreItem target)
        {
            // Only the part before the first hyphen is used. For example, "A-B" gives "A", the
            // text IDs "AName" and "ADesc", and the CharacterRecord whose CharacterName equals
            // "A".
            var idPieces = target.ItemInfo.ItemId.Split(new char[] { '-' });
            var itemId = idPieces[0];
            _itemTitleText.TextId = itemId + "Name";
            _itemTitleText.GetComponent<Text>().color = ColorsHelper.GetRarityColor("Character");
            _itemDescriptionText.TextId = itemId + "Desc";

            _characterAbilitiesContainer.SetActive(true);
            var records = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<CharacterRecord>().Records;
            var record = records.FirstOrDefault((r) => r.CharacterName == itemId);

            _basicAbilityViewer.Show(record.BasicAbilityType.ToString());
            _specialAbilityViewer.Show(record.SpecialAbilityType.ToString());
        }

        private void ShowHelmetContent(IStoreItem target)
        {            
            var itemId = target.ItemInfo.ItemId;
            // Here all hyphens are dropped instead of splitting, so "A-B-C" becomes "ABC".
            itemId = itemId.Replace("-", string.Empty);
            _itemTitleText.TextId = itemId + "Name";
            _itemTitleText.GetComponent<Text>().color = ColorsHelper.GetRarityColor(Target.ItemInfo.ItemRarity);
            _itemDescriptionText.TextId = itemId + "Desc";

            _itemRarityText.gameObject.SetActive(true);
            _itemRarityText.TextId = "Rarity" + Target.ItemInfo.ItemRarity;
            // Wraps whatever the Text component holds after the TextId assignment in dashes, e.g.
            // "- X -".
            _itemRarityText.GetComponent<Text>().text = "- " + _itemRarityText.GetComponent<Text>().text + " -";
            _itemRarityText.GetComponent<Text>().color = ColorsHelper.GetRarityColor(Target.ItemInfo.ItemRarity);
        }

        private void ShowPowerupContent(IStoreItem target)
        {
            // Expects at least three hyphen-separated pieces: the first is the powerup type name,
            // and the third is "Level" followed by a number. For example, "Shield-x-Level3" gives
            // type "Shield" and level 3.
            var idPieces = target.ItemInfo.ItemId.Split(new char[] { '-' });
            var itemId = idPieces[0];
            var powerupLevel = int.Parse(idPieces[2].Replace("Level", string.Empty));
            var records = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<PowerupRecord>().Records;
            var record = records.FirstOrDefault((r) => r.PowerupLevel == powerupLevel && r.PowerupType.ToString() == itemId);
            // Record for the level below, used as the baseline when an upgrade is shown.
            var previousLevelRecord = records.FirstOrDefault((r) => r.PowerupLevel == (powerupLevel - 1) && r.PowerupType.ToString() == itemId);

            // Level 1 has no lower level to compare against, so it counts as not upgradable even
            // when the item reports it is.
            var isNotUpgradable = powerupLevel <= 1 || !target.Upgradable;

            _itemTitleText.TextId = itemId + "Name";
            _itemTitleText.GetComponent<Text>().color = ColorsHelper.GetRarityColor("Character");

            _itemRarityText.gameObject.SetActive(true);

            // When upgradable, the label names the owned level, one below the record's level;
            // level 3 shows "- Level 2 -".
            if (isNotUpgradable)
            {
                _itemRarityText.GetComponent<Text>().text = "- Level " + powerupLevel + " -";
            }
            else
            {
                _itemRarityText.GetComponent<Text>().text = "- Level " + (powerupLevel - 1) + " -";
            }

            _itemRarityText.GetComponent<Text>().color = ColorsHelper.GetRarityColor("Character");

            _itemDescriptionText.TextId = itemId + "Desc";
                       
            _itemStatisticsContainer.SetActive(true);
            
            for (var i = 0; i < record.StatTypes.Length; i++)
            {
               
                // IsStatShown, StatTypes and StatAmounts are read as parallel arrays under the
                // same index, and stats marked as hidden get no row.
                if (record.IsStatShown[i])
                {
                    var statType = record.StatTypes[i];

                    var statValue = 0f;
                    var statValueUpgrade = 0f;
                    var upgradable = !isNotUpgradable;
                    if (isNotUpgradable)
                    {                        
                        statValue = record.StatAmounts[i];
                    }
                    else
                    {
                        // Shows the lower level's amount plus the gain. For example, 10 at level 2
                        // and 12 at level 3 give value 10 and upgrade 2.
                        statValue = previousLevelRecord.StatAmounts[i];
                        statValueUpgrade = record.StatAmounts[i] - previousLevelRecord.StatAmounts[i];
                    }

                    var lineView = GameObject.Instantiate(_storeStatLineViewerPrefab);
                    // Reparenting keeps the world position by default, so the prefab's local
                    // position and scale are copied back afterwards.
                    lineView.transform.SetParent(_storeStatLineContentHolder.transform);
                    lineView.transform.localPosition = _storeStatLineViewerPrefab.transform.localPosition;
                    lineView.transform.localScale = _storeStatLineViewerPrefab.transform.localScale;
                    _lineViewers.Add(lineView);
                    lineView.Show(new StoreStatLineViewer.StoreStatLineViewerData(statType, statValue, statValueUpgrade, upgradable));
                }
            }
        }
    }
}
