/*
 * Plays the chest-opening reward sequence. SetRewardInfo must be called before Show: it loads the
 * reward flags and amounts and fills the item labels, icon and rarity overlay. Show starts
 * RewardCoroutine, which shows the first reward (a powerup upgrade or gems), then the item,
 * waiting between stages for OnBlackBackgroundClick to set `_continueRewardProcedure`. It then
 * plays the disenchant animation, clears the reward state in ResetChest and calls Hide. Hide
 * restores the closed, grayed chest and raises OnOpenChestFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using FurFight.Framework.Data;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Services;
using FurFight.Framework.Managers;
using FurFight.Framework.Helpers;
using System.Linq;
using ValviLix.UnityDatabase;
using FurFight.GUI.Viewers;

namespace FurFight.GUI.Viewers
{
    public sealed class ChestsItemViewer : BaseViewer
    {
        /// <summary>
        /// Starts as an empty lambda, so Hide can raise it without a null check.
        /// </summary>
        public event System.Action OnOpenChestFinished = () => { };

        [SerializeField]
        private GameObject _blackBackground;
        [SerializeField]
        private Image _powerupUpgradeRewardIcon;
        [SerializeField]
        private Text _powerupUpgradeRewardText;
        [SerializeField]
        private Image _gemsRewardIcon;
        [SerializeField]
        private Text _gemsRewardText;
        [SerializeField]
        private GameObject _itemIcon;
        [SerializeField]
        private GameObject _icon;
        [SerializeField]
        private GameObject _iconWhiteGlow;
        [SerializeField]
        private GameObject _itemInfo;
        [SerializeField]
        private Text _itemName;
        [SerializeField]
        private Text _itemRarity;
        [SerializeField]
        private Text _itemType;
        [SerializeField]
        private GameObject _chest;
        [SerializeField]
        private GameObject _chestGrayed;
        [SerializeField]
        private GameObject _chestTop;
        [SerializeField]
        private GameObject _chestBottom;
        [SerializeField]
        private Animator _duplicateMessageAnimator;
        [SerializeField]
        private Text _duplicateGemsText;
        [SerializeField]
        private GameObject _clickOnBlackBackgroundButton;
        [SerializeField]
        private DiamondsEmitter _diamondsEmitter;
        [SerializeField]
        private Transform _topRightCorner;
        [SerializeField]
        private Sprite _overlayCharacterSprite;
        [SerializeField]
        private Sprite _overlayLegendarySprite;
        [SerializeField]
        private Sprite _overlayEpicSprite;
        [SerializeField]
        private Image _rarityOverlayImage;

        /// <summary>
        /// These reward values are written by SetRewardInfo, read by the coroutines, and cleared
        /// back to false and 0 by ResetChest.
        /// </summary>
        private bool _isPowerupUpgrade;
        private int _rewardGems;
        private bool _isDuplicate;
        private int _disenchantGems;
        /// <summary>
        /// A one-shot flag: OnBlackBackgroundClick sets it, and WaitForClick consumes it and resets
        /// it.
        /// </summary>
        private bool _continueRewardProcedure;

        /// <summary>
        /// `_itemInfo` itself is switched on here, but Hide left all its children inactive, so they
        /// stay hidden until ShowSecondReward reveals them one by one.
        /// </summary>
        public override void Show()
        {
            base.Show();
            _itemIcon.SetActive(false);
            _duplicateMessageAnimator.gameObject.SetActive(false);
            _itemInfo.SetActive(true);
            StartCoroutine(RewardCoroutine());
        }

        /// <summary>
        /// Returns every part of the panel to the closed-chest state, so the next Show starts from
        /// the same visuals.
        /// </summary>
        public override void Hide()
        {
            _itemIcon.SetActive(false);
            _clickOnBlackBackgroundButton.SetActive(false);
            _chestGrayed.SetActive(true);
            _chestTop.SetActive(false);
            _chestBottom.SetActive(false);

            _blackBackground.SetActive(false);
            _itemIcon.SetActive(false);
            foreach (Transform child in _itemInfo.transform)
                child.gameObject.SetActive(false);

            _powerupUpgradeRewardIcon.gameObject.SetActive(false);
            _powerupUpgradeRewardText.gameObject.SetActive(false);

            _gemsRewardIcon.gameObject.SetActive(false);
            _gemsRewardText.gameObject.SetActive(false);

            OnOpenChestFinished();

            base.Hide();
        }

        public void SetRewardInfo(DropTableData rewardInfo)
        {
            _isPowerupUpgrade = rewardInfo.IsPowerupUpgrade;
            _rewardGems = rewardInfo.GrantedDiamonds;
            _isDuplicate = rewardInfo.IsDuplicate;
            _disenchantGems = rewardInfo.DisenchantDiamonds;
            // Precondition: the UDB catalog table must hold a record whose ItemId equals
            // GrantedItem. Otherwise FirstOrDefault returns null and the next line throws
            // NullReferenceException.
            var catalogInfo = UDB.RuntimeInstance.GetTable<CatalogIconRecord>().Records.FirstOrDefault(catalog => catalog.ItemId == rewardInfo.GrantedItem);
            _itemName.text = catalogInfo.ItemName;
            _itemName.color = ColorsHelper.GetRarityColor(catalogInfo.ItemRarity);
            // Only the label text changes for "Character" rewards; both colours still come from
            // the raw rarity string.
            if (catalogInfo.ItemRarity == "Character") _itemRarity.text = "Super Legendary";
            else _itemRarity.text = catalogInfo.ItemRarity;
            _itemRarity.color = ColorsHelper.GetRarityColor(catalogInfo.ItemRarity);
            _itemType.text = catalogInfo.ItemType;
            // For example, type "Hat" with class "Warrior" shows "Hat - Warrior"; an empty class
            // leaves the type alone.
            if (catalogInfo.ItemClass != string.Empty)
            {
                _itemType.text += " - " + catalogInfo.ItemClass;
            }
            _icon.GetComponent<Image>().sprite = catalogInfo.Icon;
            // The alpha is reset to 1 on every call because "Common" zeroes it.
            // FadeInRarityOverlay later uses this alpha as its fade target. A rarity outside the
            // four cases keeps the previous sprite at full alpha.
            _rarityOverlayImage.color = new Color(1, 1, 1, 1);
            switch (catalogInfo.ItemRarity)
            {
                case "Character":
                    _rarityOverlayImage.sprite = _overlayCharacterSprite;
                    break;
                case "Legendary":
                    _rarityOverlayImage.sprite = _overlayLegendarySprite;
                    break;
                case "Epic":
                    _rarityOverlayImage.sprite = _overlayEpicSprite;
                    break;
                case "Common":
                    _rarityOverlayImage.color = new Color(0, 0, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// The full timeline: wait 2.5 s, then start the background fade without waiting for it, so
        /// it runs alongside the first reward. Each stage ends with a click. The disenchant stage
        /// always runs: with 0 disenchant gems its loop does nothing, but the popout and its 1.1 s
        /// wait still play.
        /// </summary>
        public IEnumerator RewardCoroutine()
        {
            yield return new WaitForSeconds(2.5f);

            StartCoroutine(FadeInBlackBackground());

            yield return StartCoroutine(ShowFirstReward());
            yield return StartCoroutine(WaitForClick());

            HideFirstReward();
            _rarityOverlayImage.gameObject.SetActive(true);
            StartCoroutine(FadeInRarityOverlay());
            yield return StartCoroutine(ShowSecondReward());
            yield return StartCoroutine(WaitForClick());

            _rarityOverlayImage.gameObject.SetActive(false);
            if (_isDuplicate)
            {
                SoundHelper.PlayOneShot("event:/soundfx/enchant");
            }
            yield return StartCoroutine(ShowDisenchantAnimation());

            ResetChest();

            Hide();
        }

        /// <summary>
        /// Polls once per frame and shows the click button while waiting. It clears the flag
        /// afterwards, so each later stage needs a fresh click.
        /// </summary>
        private IEnumerator WaitForClick()
        {
            _clickOnBlackBackgroundButton.SetActive(true);
            while(!_continueRewardProcedure)
                yield return null;
            _continueRewardProcedure = false;
        }

        /// <summary>
        /// Each branch shows the icon, waits 0.8 s, starts the flash without waiting for it, and
        /// shows the text 0.35 s later.
        /// </summary>
        private IEnumerator ShowFirstReward()
        {
            if (_isPowerupUpgrade)
            {
                _powerupUpgradeRewardIcon.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.8f);
                StartCoroutine(WhiteFlash(_powerupUpgradeRewardIcon));
                yield return new WaitForSeconds(0.35f);
                _powerupUpgradeRewardText.gameObject.SetActive(true);
            }
            else
            {
                _gemsRewardIcon.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.8f);
                StartCoroutine(WhiteFlash(_gemsRewardIcon));
                yield return new WaitForSeconds(0.35f);
                _gemsRewardText.text = "+ " + _rewardGems;
                _gemsRewardText.gameObject.SetActive(true);
            }
        }

        private void HideFirstReward()
        {
            _powerupUpgradeRewardIcon.gameObject.SetActive(false);
            _powerupUpgradeRewardText.gameObject.SetActive(false);

            _gemsRewardIcon.gameObject.SetActive(false);
            _gemsRewardText.gameObject.SetActive(false);
        }

        /// <summary>
        /// With four info children, the labels take 4 × 0.13 = 0.52 s to appear. The duplicate
        /// message follows 0.5 s later, only for a duplicate item.
        /// </summary>
        public IEnumerator ShowSecondReward()
        {
            _itemIcon.SetActive(true);
            yield return new WaitForSeconds(0.8f);
            StartCoroutine(WhiteFlash(_icon.GetComponent<Image>()));
            yield return new WaitForSeconds(0.35f);
            foreach (Transform child in _itemInfo.transform)
            {
                child.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.13f);
            }
            if (_isDuplicate)
            {
                yield return new WaitForSeconds(0.5f);
                _duplicateGemsText.text = "+ " + _disenchantGems;
                _duplicateMessageAnimator.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Diamonds fly from the emitter's own local position to the top-right corner, one per
        /// disenchant gem.
        /// </summary>
        private IEnumerator ShowDisenchantAnimation()
        {
            _duplicateMessageAnimator.SetTrigger("popout");
            _diamondsEmitter.StartDiamondsEmititon(_diamondsEmitter.transform.localPosition, _topRightCorner.transform.localPosition, _disenchantGems);
            yield return StartCoroutine(DisenchantAnimation());
        }

        /// <summary>
        /// Turning the chest off and on again fires OnDisable and OnEnable on its components before
        /// the reward fields are cleared.
        /// </summary>
        private void ResetChest()
        {
            _chest.SetActive(false);
            _chest.SetActive(true);
            _isDuplicate = false;
            _disenchantGems = 0;
            _isPowerupUpgrade = false;
            _rewardGems = 0;
        }

        /// <summary>
        /// Hides the click button at once so a second click cannot arrive before WaitForClick shows
        /// it again.
        /// </summary>
        public void OnBlackBackgroundClick()
        {
            _clickOnBlackBackgroundButton.SetActive(false);
            _continueRewardProcedure = true;
        }

        /// <summary>
        /// Alpha rises by 1 per second, so reaching about 0.78 takes about 0.78 s. It stops on the
        /// first frame at or above the threshold, so the final alpha can land slightly above it.
        /// </summary>
        public IEnumerator FadeInBlackBackground()
        {
            float alpha = 0;
            var blackBackgroundImage = _blackBackground.GetComponent<Image>();
            var color = blackBackgroundImage.color;
            _blackBackground.SetActive(true);
            while (alpha < 0.78431374f)
            {
                alpha += 1 * Time.deltaTime;
                color.a = alpha;
                blackBackgroundImage.color = color;
                yield return null;
            }
        }

        public IEnumerator FadeInRarityOverlay()
        {
            float alpha = 0;
            var color = _rarityOverlayImage.color;
            // Fades up to the alpha SetRewardInfo gave the overlay: 1, or 0 for a "Common" reward.
            float targetAlpha = color.a;
            
            // The final alpha is clamped to exactly the target after the loop, since the per-frame
            // steps can overshoot.
            while (alpha < targetAlpha)
            {
                alpha += 1 * Time.deltaTime;
                color.a = alpha;
                _rarityOverlayImage.color = color;
                yield return null;
            }
            color.a = targetAlpha;
            _rarityOverlayImage.color = color;
        }

        /// <summary>
        /// Example: at timer 0.15 s the amount is 1.4 − 0.5 = 0.9. The last frame sets about 0.4,
        /// and the amount is then forced back to 0.
        /// </summary>
        private IEnumerator WhiteFlash(Image image)
        {
            var timer = 0f;
            float duration = 0.3f;
            image.material.SetFloat("_FlashAmount", 0);
            while (timer < duration)
            {
                timer += Time.deltaTime;
                // The flash starts at 1.4 and drops by about 1 over 0.3 s; it is sampled every
                // frame.
                image.material.SetFloat("_FlashAmount", 1.4f - timer / duration);
                yield return null;
            }
            image.material.SetFloat("_FlashAmount", 0);
        }

        /// <summary>
        /// Tints the icon cyan and turns off its Animator so the hand-set scale and rotation below
        /// are not overwritten. It then steps once per disenchant gem, 0.032 s apart. Example with
        /// 10 gems: at i = 5 the icon is at 75% scale and the flash falls between 0.25 and 1.25;
        /// the loop takes 0.32 s. It then pops out, waits 1.1 s, and restores scale, flash and
        /// white colour.
        /// </summary>
        private IEnumerator DisenchantAnimation()
        {
            var iconImage = _icon.GetComponent<Image>();
            iconImage.material.SetFloat("_FlashAmount", 0);
            _blackBackground.SetActive(false);
            _itemInfo.SetActive(false);
            _duplicateMessageAnimator.gameObject.SetActive(false);
            iconImage.color = new Color(0, 1, 1, 1);
            var defaultScale = _icon.transform.localScale;
            _itemIcon.GetComponent<Animator>().enabled = false;
            for (int i = 0; i < _disenchantGems; i++)
            {
                iconImage.material.SetFloat("_FlashAmount", Random.Range(0f, 1f) + ((float)i / _disenchantGems) - 0.25f);
                _icon.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-7f, 7f));
                _icon.transform.localScale = new Vector3(defaultScale.x * (1 - ((float)i / _disenchantGems) / 2), defaultScale.y * (1 - ((float)i / _disenchantGems) / 2), 1);
                yield return new WaitForSeconds(0.032f);
            }

            _itemIcon.GetComponent<Animator>().enabled = true;
            _itemIcon.GetComponent<Animator>().SetTrigger("popout");
            _iconWhiteGlow.SetActive(false);
            yield return new WaitForSeconds(1.1f);
            _icon.transform.localScale = defaultScale;
            iconImage.material.SetFloat("_FlashAmount", 0);
            iconImage.color = new Color(1, 1, 1, 1);
        }
    }
}
