/*
 * Drives the chest store screen, where the player opens owned chests through a PlayFab drop-table
 * request or buys chests with gold. A button press sets a busy flag, locks every button through
 * LockScreen and calls PlayFabManager; the success callback or OnError clears the flag and
 * rebuilds button state from DataHelper.GlobalData through CheckChestsStatus and CheckGoldStatus.
 * An opened chest is revealed by OpenChest, which picks a rarity, spawns matching effect prefabs
 * under three placeholders and fires an animator trigger. The screen stays locked until
 * _chestsItemViewer raises OnOpenChestFinished. Chest and coin change events are listened to only
 * between Show and Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using FurFight.Framework.Data;
using FurFight.GUI.Viewers;
using System.Collections;
using FurFight.Framework.Data.Records;
using ValviLix.UnityDatabase;
using FurFight.Framework.Helpers;
using System.Linq;
using System.Collections.Generic;
using FurFight.Framework.Constans;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Server.Commands;
using FurFight.Framework.Analytic;
using FurFight.Framework.Economics;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Social;

namespace FurFight.GUI.Windows
{
    public sealed class ChestStoreWindow : MainMenuWindow
    {
        #region inner_types

        #endregion

        
        #region attributes

        
        #region static_attributes
        #endregion

        #region serialize_fields
        [SerializeField]
        private ChestsItemViewer _chestsItemViewer;
        [SerializeField]
        private ChestsCurrencyViewer _chestsCurrencyViewer;
        [SerializeField]
        private GameObject _effectCommonExplosion;
        [SerializeField]
        private GameObject _effectEpicExplosion;
        [SerializeField]
        private GameObject _effectLegendaryExplosion;
        [SerializeField]
        private GameObject _effectCharacterExplosion;
        [SerializeField]
        private GameObject _effectOpenChestCommon;
        [SerializeField]
        private GameObject _effectOpenChestEpic;
        [SerializeField]
        private GameObject _effectOpenChestLegendary;
        [SerializeField]
        private GameObject _effectOpenChestCharacter;
        [SerializeField]
        private GameObject _effectOpenedCommon;
        [SerializeField]
        private GameObject _effectOpenedEpic;
        [SerializeField]
        private GameObject _effectOpenedLegendary;
        /// <summary>
        /// SetEffects puts fresh effect instances under _effectPlaceholderOpening,
        /// _effectPlaceholderExplosion and _effectPlaceholderOpened, and CleanupOpenChestEffects
        /// empties them, so their children live only from one reveal to the next.
        /// </summary>
        [SerializeField]
        private GameObject _effectPlaceholderOpening;
        [SerializeField]
        private GameObject _effectPlaceholderExplosion;
        [SerializeField]
        private GameObject _effectPlaceholderOpened;
        [SerializeField]
        private GameObject _chest;
        /// <summary>
        /// Hidden by UnlockChest, which shows _chestTop and _chestBottom in its place; LockChest
        /// only disables buttons and does not switch these objects back.
        /// </summary>
        [SerializeField]
        private GameObject _chestGrayed;
        [SerializeField]
        private GameObject _chestTop;
        [SerializeField]
        private GameObject _chestBottom;
        [SerializeField]
        private Button _homeButton;
        /// <summary>
        /// CheckGoldStatus gates only this buy button on the coin count; the set, pile and mountain
        /// buttons are toggled only by LockScreen.
        /// </summary>
        [SerializeField]
        private Button _1chestButton;
        [SerializeField]
        private Button _setChestButton;
        [SerializeField]
        private Button _pileChestButton;
        [SerializeField]
        private Button _mountainChestButton;
        /// <summary>
        /// LockChestButtons toggles this together with _openChestButton, so both open buttons lock
        /// and unlock as one.
        /// </summary>
        [SerializeField]
        private Button _openChestButtonInvisible;
        [SerializeField]
        private Button _openChestButton;
        [SerializeField]
        private Animator _animator;
        #endregion

        #region public_attributes
        #endregion

        #region protected_attributes
        #endregion

        #region private_attributes
        /// <summary>
        /// Set when a request starts and cleared by its result callback or by OnError.
        /// </summary>
        bool _isOpeningChest;
        /// <summary>
        /// Set by BuyWithGoldButton and cleared by OnBuyWithGoldResult or OnError. While either
        /// flag is true, OnChestsUpdated and OnCoinsUpdated do nothing, so currency events cannot
        /// re-enable buttons that LockScreen disabled for the request.
        /// </summary>
        bool _isBuyingChest;
        #endregion

        #endregion

        #region properties
        #region static_properties
        #endregion

        #region properties
        #endregion
        #endregion
        

        #region methods
        #region static_methods
        #endregion

        #region public_methods
        public override void Show()
        {
            base.Show();
            if (DataHelper.GlobalData != null && DataHelper.GlobalData.Authenticated == true)
            {
                // Refreshed only when authenticated; otherwise the currency viewer is not updated
                // here.
                _chestsCurrencyViewer.Show(new Chests(DataHelper.GlobalData.Chests, null));
            }
            // Listeners are added on every Show and removed in Hide, so the two calls must stay
            // paired or each event reaches the handlers more than once.
            EventHolder.Dispatcher.AddListener<int>(GlobalEvents.ChestsChanged, OnChestsUpdated);
            EventHolder.Dispatcher.AddListener<int>(GlobalEvents.CoinsChanged, OnCoinsUpdated);
            _chestsItemViewer.OnOpenChestFinished += OnOpenChestFinished;
            // All buttons are enabled first, then CheckChestsStatus and CheckGoldStatus disable
            // those the current data cannot back; in the reverse order the buttons would end up
            // enabled regardless of data.
            LockScreen(false);
            CheckChestsStatus();
            CheckGoldStatus();
        }

        public override void Hide()
        {
            base.Hide();
            EventHolder.Dispatcher.RemoveListener<int>(GlobalEvents.ChestsChanged, OnChestsUpdated);
            EventHolder.Dispatcher.RemoveListener<int>(GlobalEvents.CoinsChanged, OnCoinsUpdated);
            _chestsItemViewer.OnOpenChestFinished -= OnOpenChestFinished;
        }

        /// <summary>
        /// Locks the screen before the request so a second tap can't start another drop-table roll
        /// while the first is in flight. The loop sound keeps playing until OpenChest or OnError
        /// stops it.
        /// </summary>
        public void OpenChestButton()
        {
            // The flag is set before the request so chest or coin events that arrive while it is
            // in flight are ignored. It stays true through the whole reveal and is cleared only by
            // OnOpenChestFinished or OnError.
            _isOpeningChest = true;
            LockScreen(true);
            Container.Get<PlayFabManager>().ContainerDropTable(GameConstants.CHESTS_DROP_TABLE, OnOpenChestResult, OnError);
            SoundHelper.PlaySound("event:/soundfx/chestloop", 1);
        }

        public void BuyWithGoldButton()
        {
            // Until OnBuyWithGoldResult or OnError clears the flag, currency events are ignored.
            // The coin amount is not checked here; only CheckGoldStatus, by enabling the button,
            // limits when this can be pressed.
            _isBuyingChest = true;
            LockScreen(true);
            PlayFabManager playFabManager = Container.Get<PlayFabManager>();
            playFabManager.PurchaseChestWithGold(OnBuyWithGoldResult, OnError);
        }

        public void BuyWithMoneyButton()
        {
        }
        #endregion

        #region protected_methods
        #endregion

        #region private_methods
        /// <summary>
        /// Removes the effects of any earlier reveal, looks up the granted item's catalog record to
        /// pick a rarity, spawns the effects for it and starts the animation. A missing record, or
        /// a rarity string other than the four handled, leaves Common: an item with no
        /// CatalogIconRecord gets the common effects and the "OpenChest" trigger.
        /// </summary>
        void OpenChest(DropTableData rewardInfo)
        {
            CleanupOpenChestEffects();
            // Scans the whole CatalogIconRecord table; if several records share the ItemId, the
            // first one wins.
            CatalogIconRecord itemIcon = UDB.RuntimeInstance.GetTable<CatalogIconRecord>().Records.FirstOrDefault(catalog => catalog.ItemId == rewardInfo.GrantedItem);
            ItemRarityEnum itemRarity = ItemRarityEnum.Common;
            if (itemIcon != null)
            {
                switch (itemIcon.ItemRarity)
                {
                    case "Common":
                        itemRarity = ItemRarityEnum.Common;
                        break;
                    case "Epic":
                        itemRarity = ItemRarityEnum.Epic;
                        break;
                    case "Legendary":
                        itemRarity = ItemRarityEnum.Legendary;
                        break;
                    case "Character":
                        itemRarity = ItemRarityEnum.Character;
                        break;
                }
            }
            _chestsItemViewer.SetRewardInfo(rewardInfo);
            SetEffects(itemRarity);
            
            // Character rewards get their own animator trigger and their own sound timing values;
            // every other rarity shares the "OpenChest" trigger.
            if (itemRarity == ItemRarityEnum.Character)
            {
                _animator.SetTrigger("OpenChestCharacter");
                SoundHelper.PlayOneShot("event:/soundfx/chestopen", 1f, 1.7f);
                SoundHelper.StopSound("event:/soundfx/chestloop", 1.6f);
            }
            else
            {
                _animator.SetTrigger("OpenChest");
                SoundHelper.PlayOneShot("event:/soundfx/chestopen", 1f, 1.2f);
                SoundHelper.StopSound("event:/soundfx/chestloop", 1.1f);
            }
            // The screen stays locked from here until _chestsItemViewer raises
            // OnOpenChestFinished.
            _chestsItemViewer.Show();
        }

        /// <summary>
        /// Set using: OnOpenChestFinished += 
        /// </summary>
        public void OnOpenChestFinished()
        {
            // Runs after the reveal rather than when the server result arrives. It removes the
            // effects, clears the busy flag and rebuilds button state from current data, so a
            // player with chests left sees the unlock animation again.
            CleanupOpenChestEffects();
            _isOpeningChest = false;
            LockScreen(false);
            CheckChestsStatus();
            CheckGoldStatus();
            // Progress is reported once per finished reveal, so an open request that ends in
            // OnError never counts.
            Container.Get<QuestsManager>().ReportProgress("Quest0007");
        }

        /// <summary>
        /// Only disables the open buttons; the chest visuals stay as UnlockChest last left them.
        /// </summary>
        void LockChest()
        {
            LockChestButtons(true);
        }

        /// <summary>
        /// CheckChestsStatus calls this whenever chests are above zero, so the unlock trigger and
        /// the white flash replay on each Show and after each reveal, purchase or failure while
        /// chests remain.
        /// </summary>
        void UnlockChest()
        {
            _chestGrayed.SetActive(false);
            _chestTop.SetActive(true);
            _chestBottom.SetActive(true);
            _animator.SetTrigger("UnlockChest");
            StartCoroutine(WhiteFlash(_chestTop.GetComponent<Image>()));
            StartCoroutine(WhiteFlash(_chestBottom.GetComponent<Image>()));
            LockChestButtons(false);
        }

        void OnChestsUpdated(int chests)
        {
            // Ignored during a request so the event cannot re-enable buttons that LockScreen
            // disabled; the matching state is rebuilt when the request ends.
            if (_isOpeningChest || _isBuyingChest)
            {
                return;
            }
            CheckChestsStatus();
        }

        void OnCoinsUpdated(int coins)
        {
            // Same guard as OnChestsUpdated; without it, CheckGoldStatus could make _1chestButton
            // interactable in the middle of a purchase.
            if (_isOpeningChest || _isBuyingChest)
            {
                return;
            }
            CheckGoldStatus();
        }

        void CheckChestsStatus()
        {
            // Null or unauthenticated data counts as having no chests: GlobalData null and Chests
            // == 0 both lock the open buttons.
            if (DataHelper.GlobalData != null && DataHelper.GlobalData.Authenticated == true && DataHelper.GlobalData.Chests > 0)
            {
                UnlockChest();
            }
            else
            {
                LockChest();
            }
        }

        void CheckGoldStatus()
        {
            // The coin count must be at least 200: 200 coins enables _1chestButton and 199
            // disables it. Null or unauthenticated data also disables it.
            if (DataHelper.GlobalData != null && DataHelper.GlobalData.Authenticated == true && DataHelper.GlobalData.Coins >= 200)
            {
                _1chestButton.interactable = true;
            }
            else
            {
                _1chestButton.interactable  = false;
            }
        }

        /// <summary>
        /// Starts the reveal first, then logs analytics. A duplicate logs AssetDisenchant with the
        /// diamond amount, anything else logs AssetOpen with 0. The result then counts as one
        /// upgrade or as GrantedDiamonds gems, and ChestOpened is always logged. The busy flag is
        /// left set for OnOpenChestFinished to clear.
        /// </summary>
        void OnOpenChestResult(DropTableData dropTableData)
        {
            OpenChest(dropTableData);

            if (dropTableData.IsDuplicate)
            {
                AnalyticsSender.LogEvent("AssetDisenchant", dropTableData.GrantedItem, dropTableData.DisenchantDiamonds);
            }
            else
            {
                AnalyticsSender.LogEvent("AssetOpen", dropTableData.GrantedItem, 0);
            }

            if (dropTableData.IsPowerupUpgrade == true)
            {
                AnalyticsSender.LogEvent("ChestCurrency", "Upgrades", 1);
            }
            else
            {
                AnalyticsSender.LogEvent("ChestCurrency", "Gems", dropTableData.GrantedDiamonds);
            }

            AnalyticsSender.LogEvent("ChestOpened", "Opened", 1);
        }

        /// <summary>
        /// Clears the busy flag and rebuilds button state from current data; the gold-purchase
        /// analytics event is logged once per successful purchase.
        /// </summary>
        void OnBuyWithGoldResult(BuyChestWithGoldData buyChestData)
        {
            _isBuyingChest = false;
            LockScreen(false);
            CheckChestsStatus();
            CheckGoldStatus();
            SoundHelper.PlayOneShot("event:/soundfx/crateappear", 1);
            AnalyticsSender.LogEvent("ChestBought", "Gold", 1);
        }

        /// <summary>
        /// Both requests share this failure path, which resets both flags whichever request failed,
        /// unlocks the screen and rebuilds button state.
        /// </summary>
        void OnError(string error)
        {
            Debug.Log("error occured: " + error);
            // Only OpenChestButton starts the chest loop sound, so it is stopped only when an open
            // request fails.
            if (_isOpeningChest)
            {
                SoundHelper.StopSound("event:/soundfx/chestloop");
            }
            _isOpeningChest = false;
            _isBuyingChest = false;
            LockScreen(false);
            CheckChestsStatus();
            CheckGoldStatus();
        }

        /// <summary>
        /// Enables or disables every button on the screen at once. A caller that unlocks must then
        /// run CheckChestsStatus and CheckGoldStatus to disable again what the data cannot back.
        /// </summary>
        void LockScreen(bool lockButtons)
        {
            LockChestButtons(lockButtons);
            LockBuyWithGoldButtons(lockButtons);
            LockBuyWithMoneyButtons(lockButtons);
            LockOtherButtons(lockButtons);
        }

        void LockChestButtons(bool lockButtons)
        {
            _openChestButton.interactable = !lockButtons;
            _openChestButtonInvisible.interactable = !lockButtons;
        }

        void LockBuyWithGoldButtons(bool lockButtons)
        {
            _1chestButton.interactable = !lockButtons;
        }

        void LockBuyWithMoneyButtons(bool lockButtons)
        {
            _setChestButton.interactable = !lockButtons;
            _pileChestButton.interactable = !lockButtons;
            _mountainChestButton.interactable = !lockButtons;
        }

        void LockOtherButtons(bool lockButtons)
        {
            _homeButton.interactable = !lockButtons;
        }

        /// <summary>
        /// Instantiates the opening, explosion and opened effect prefabs for the rarity and moves
        /// them under the three placeholders. Any rarity other than Common, Epic and Legendary gets
        /// an empty "NoEffect" object for opening, the character explosion and the legendary opened
        /// effect.
        /// </summary>
        public void SetEffects(ItemRarityEnum itemRarity)
        {
            GameObject effectOpeningGo;
            GameObject effectExplosionGo;
            GameObject effectOpenedGo;

            if (itemRarity == ItemRarityEnum.Common)
            {
                effectOpeningGo = Instantiate(_effectOpenChestCommon, Vector3.zero, Quaternion.identity);
                effectExplosionGo = Instantiate(_effectCommonExplosion, Vector3.zero, Quaternion.identity);
                effectOpenedGo = Instantiate(_effectOpenedCommon, Vector3.zero, Quaternion.identity);
            }
            else if (itemRarity == ItemRarityEnum.Epic)
            {
                effectOpeningGo = Instantiate(_effectOpenChestEpic, Vector3.zero, Quaternion.identity);
                effectExplosionGo = Instantiate(_effectEpicExplosion, Vector3.zero, Quaternion.identity);
                effectOpenedGo = Instantiate(_effectOpenedEpic, Vector3.zero, Quaternion.identity);
            }
            else if (itemRarity == ItemRarityEnum.Legendary)
            {
                effectOpeningGo = Instantiate(_effectOpenChestLegendary, Vector3.zero, Quaternion.identity);
                effectExplosionGo = Instantiate(_effectLegendaryExplosion, Vector3.zero, Quaternion.identity);
                effectOpenedGo = Instantiate(_effectOpenedLegendary, Vector3.zero, Quaternion.identity);
            }
            else
            {
                effectOpeningGo = new GameObject("NoEffect");
                effectExplosionGo = Instantiate(_effectCharacterExplosion, Vector3.zero, Quaternion.identity);
                effectOpenedGo = Instantiate(_effectOpenedLegendary, Vector3.zero, Quaternion.identity);
            }

            // A fresh instance has no parent, so its localPosition is the Vector3.zero passed to
            // Instantiate; this puts the opened placeholder at its parent's origin.
            _effectPlaceholderOpened.transform.localPosition = effectOpenedGo.transform.localPosition;

            // Setting transform.parent keeps world position, rotation and scale, so the lines
            // after this reset each local transform to zero position, no rotation and unit scale
            // under its placeholder.
            effectOpeningGo.transform.parent = _effectPlaceholderOpening.transform;
            effectExplosionGo.transform.parent = _effectPlaceholderExplosion.transform;
            effectOpenedGo.transform.parent = _effectPlaceholderOpened.transform;

            effectOpeningGo.transform.localPosition = Vector3.zero;
            effectExplosionGo.transform.localPosition = Vector3.zero;
            effectOpenedGo.transform.localPosition = Vector3.zero;

            effectOpeningGo.transform.localRotation = Quaternion.Euler(0, 0, 0);
            effectExplosionGo.transform.localRotation = Quaternion.Euler(0, 0, 0);
            effectOpenedGo.transform.localRotation = Quaternion.Euler(0, 0, 0);

            effectOpeningGo.transform.localScale = Vector3.one;
            effectExplosionGo.transform.localScale = Vector3.one;
            effectOpenedGo.transform.localScale = Vector3.one;

            // hardcoded transform of the opened effect in the epic case

            if (itemRarity == ItemRarityEnum.Epic)
            {
                // Replaces the local transform set above, for the Epic opened effect only.
                effectOpenedGo.transform.localPosition = new Vector3(2.774881e-07f, 0f, 1.860501e-08f);
                effectOpenedGo.transform.localRotation = Quaternion.Euler(7.445539e-08f, 4.024737f, 4.546141e-07f);
                effectOpenedGo.transform.localScale = new Vector3(0.006580057f, 0.009260561f, 0.008334522f);
            }

            // Toggling _chest off and on makes Unity run OnDisable and OnEnable on it and its
            // active children. The placeholders are left inactive, and this class never activates
            // them itself.
            _chest.SetActive(false);
            _chest.SetActive(true);
            _effectPlaceholderOpening.SetActive(false);
            _effectPlaceholderExplosion.SetActive(false);
            _effectPlaceholderOpened.SetActive(false);
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so the child lists do not change while
        /// these loops go through them. This runs before every reveal and again when a reveal
        /// finishes.
        /// </summary>
        void CleanupOpenChestEffects()
        {
            foreach (Transform child in _effectPlaceholderOpening.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in _effectPlaceholderExplosion.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Transform child in _effectPlaceholderOpened.transform)
            {
                Destroy(child.gameObject);
            }
            _effectPlaceholderOpening.SetActive(false);
            _effectPlaceholderExplosion.SetActive(false);
            _effectPlaceholderOpened.SetActive(false);
        }

        /// <summary>
        /// Drives the material's _FlashAmount down from just under 1.4 as timer grows toward 0.3,
        /// stepping about every 0.033 s, then sets it to 0. For example, a timer of 0.15 gives 1.4
        /// - 0.5 = 0.9, and the loop ends once the timer reaches 0.3.
        /// </summary>
        IEnumerator WhiteFlash(Image image)
        {
            float timer = 0;
            float duration = 0.3f;
            while (timer < duration)
            {
                timer += Time.deltaTime;
                image.material.SetFloat("_FlashAmount", 1.4f - timer / duration);
                yield return new WaitForSeconds(0.033f);
            }
            image.material.SetFloat("_FlashAmount", 0f);
        }
        #endregion
        
        #endregion
    }
}
