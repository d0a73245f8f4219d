using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Constans;
using FurFight.Framework.Controllers;
using FurFight.Framework.Leaderboard;
using FurFight.Framework.Localization;
using FurFight.Framework.PushNotifications;
using FurFight.Framework.Store.StoreContent;
using FurFight.GameScripts.GUI;
using FurFight.GUI;
using FurFight.GUI.Viewers;
using FurFight.GUI.Windows;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FurFight.Player
{
    /// <summary>
    /// The MainMenu scene: MainMenuController, MenuGUI with its windows and their panels, the
    /// currency bar, notification popups and the CharacterFactory that builds the previews.
    /// Buttons carry the calls the scene file would hold (UiCall).
    /// </summary>
    internal static class MainMenuScene
    {
        internal static void Build()
        {
            Tables.Object("Main Camera", typeof(Camera)).tag = "MainCamera";
            Tables.Object("EventSystem", typeof(EventSystem));
            MenuPrefabs.FillFactory(Tables.Add<CharacterFactory>("CharacterFactory"));
            Tables.Object("Canvas", typeof(Canvas));

            // The windows wake (and hide) first; then MainMenuController, whose Init adds the services
            // the main window reads before MenuGUI may show it.
            var login = Tables.Add<LoginWindow>("Canvas/LoginWindow");
            var connecting = Tables.Add<ConnectingWindow>("Canvas/ConnectingWindow");
            var main = Tables.Add<MainWindow>("Canvas/MainMenu");
            var store = Tables.Add<StoreWindow>("Canvas/StoreWindow");
            var play = Tables.Add<PlayWindow>("Canvas/PlayWindow");
            var select = Tables.Add<CharacterSelectWindow>("Canvas/CharacterSelectWindow");
            var lobby = Tables.Add<PregameLobbyWindow>("Canvas/PregameLobbyWindow");
            var feedback = Tables.Add<FeedbackWindow>("Canvas/FeedbackWindow");
            var chests = Tables.Add<ChestStoreWindow>("Canvas/ChestStoreWindow");
            var shots = Tables.Add<ScreenShotsViewer>("Canvas/ScreenShotsViewer");
            var rate = Tables.Add<RateViewer>("Canvas/RateViewer");
            var popups = Tables.Add<PopupsWindow>("Canvas/PopupsWindow");
            Tables.Object("Canvas/EconomicsView", typeof(EconomicsView));
            Tables.Object("Canvas/NotifcationReceiver", typeof(NotifcationReceiver));
            Tables.Object("Canvas/MainMenuController", typeof(MainMenuController));
            var gui = Tables.Add<MenuGUI>("Canvas/MenuGUI");
            Tables.Set(gui, "mainWindow", main);

            Login(login);
            Button("Canvas/ConnectingWindow/cancelButton", connecting, "OnCancelConnectionButtonClicked");
            Hub(main, gui, shots);
            Store(store, gui);
            Play(play, select, lobby, gui);
            Button("Canvas/FeedbackWindow/sendButton", feedback, "LeaveFeedbackButton");
            Button("Canvas/FeedbackWindow/backButton", gui, "ToMainWindow");
            ChestStore(chests, gui);
            ScreenShots(shots);
            Rate(rate);
            Popups(popups);
            foreach (string currency in new[] { "coinsViewer", "diamondsViewer", "powerupUpgradesViewer" })
            {
                Tables.Object("Canvas/EconomicsView/" + currency, typeof(CurrencyViewer));
            }

            Notifications();
            Tables.WireByName();
        }

        /// <summary>
        /// The name input and login button sit in the panel that hides while the name is sent.
        /// </summary>
        private static void Login(LoginWindow login)
        {
            const string p = "Canvas/LoginWindow/loginInputPanel";
            Tables.Set(login, "loginInputPanel", (RectTransform)Tables.Object(p, typeof(RectTransform)).transform);
            Tables.Set(login, "loginNameField", Tables.Add<InputField>(p + "/loginNameField"));
            Button(p + "/loginButton", login, "OnLoginButtonClicked");
        }

        /// <summary>
        /// The hub: buttons to the other windows, and the panels MainWindow opens on top of itself,
        /// each closed by a MenuSwitchButton that calls MainWindow.OnBackButtonClicked.
        /// </summary>
        private static void Hub(MainWindow main, MenuGUI gui, ScreenShotsViewer shots)
        {
            const string m = "Canvas/MainMenu/";
            Button(m + "playButton", gui, "ToPlayWindow");
            Button(m + "storeButton", gui, "ToStoreWindow");
            Button(m + "chestStoreButton", gui, "ToChestStoreWindow");
            Button(m + "feedbackButton", gui, "ToFeedBackWindow");
            Button(m + "friendsButton", gui, "ToFriendsListPopup");
            Button(m + "screenShotButton", gui, "OnScreenShotButtonClicked");
            Button(m + "screenShotsButton", shots, "Show");
            Button(m + "chatButton", main, "OnPhotonChatButtonClicked");
            foreach (string panel in new[] { "Coconut", "Credits", "PrivacyPolicy", "TermsOfService", "Settings", "Leaderboard" })
            {
                Button(m + char.ToLower(panel[0]) + panel.Substring(1) + "Button", main, "On" + panel + "ButtonClicked");
            }

            var badge = Tables.Add<AchievementsMenuButton>(m + "achievementsMenuButton");
            Tables.Set(badge, "_button", Button(m + "achievementsMenuButton/achievementsButton", main, "OnAchievementsButtonClicked"));
            Tables.Object(m + "facebookButton", typeof(FacebookButton));

            var achievements = Tables.Add<AchievementsViewer>(m + "achievementViewer");
            Tables.Set(achievements, "gridVertical", Tables.Object(m + "achievementViewer/gridVertical").transform);
            Tables.Set(achievements, "questsTitle", Tables.Object(m + "achievementViewer/gridVertical/questsTitle").transform);
            Tables.Set(achievements, "achievementTitle", Tables.Object(m + "achievementViewer/gridVertical/achievementTitle").transform);
            Tables.Set(achievements, "questsTemplate", Resources.Load<GameObject>(MenuPrefabs.Quest).transform);
            Tables.Set(achievements, "achievementTemplate", Resources.Load<GameObject>(MenuPrefabs.Achievement).transform);
            Tables.Set(achievements, "loadingViewer", MenuPrefabs.Loading(achievements.gameObject, "loadingViewer"));
            Back(m + "achievementViewer");

            Coconut(m + "coconutFallViewer/");
            foreach (Type panel in new[] { typeof(CreditsViewer), typeof(PrivacyPolicyViewer), typeof(TermsOfServiceViewer) })
            {
                string path = m + char.ToLower(panel.Name[0]) + panel.Name.Substring(1);
                Tables.Object(path, panel);
                Back(path);
            }

            Settings(m + "settingsViewer/");
            Leaderboard(m + "leaderboardViewer/");
        }

        /// <summary>
        /// The coconut count-up: each value text's grandparent carries the Animator it triggers.
        /// </summary>
        private static void Coconut(string c)
        {
            var fall = Tables.Add<CoconutFallViewer>(c.TrimEnd('/'));
            var reward = Tables.Add<CoconutRewardViewer>(c + "coconutRewardViewer");
            string r = c + "coconutRewardViewer/";
            Tables.Set(reward, "_coinsIcon", Tables.Object(r + "coinsIcon", typeof(SpriteRenderer)));
            Tables.Set(reward, "_diamondsIcon", Tables.Object(r + "diamondsIcon", typeof(SpriteRenderer)));
            Tables.Set(reward, "_coinsValue", Tables.Object(r + "coinsReward/panel/coinsValue", typeof(Text)));
            Tables.Set(reward, "_diamondsValue", Tables.Object(r + "diamondsReward/panel/diamondsValue", typeof(Text)));
            Tables.Object(r + "coinsReward", typeof(Animator));
            Tables.Object(r + "diamondsReward", typeof(Animator));
            Tables.Set(reward, "_blackBcg", Tables.Object(r + "blackBcg", typeof(Image)));
            Tables.Set(reward, "_clickOnBlackBackgroundButton", Button(r + "clickOnBlackBackgroundButton", reward, "OnBlackClick").gameObject);
            Button(c + "playAgainButton", fall, "PlayAgain");
            Back(c.TrimEnd('/'));
        }

        /// <summary>
        /// The settings panel; its dropdowns list the values the code stores (region = CloudRegionCode,
        /// video = VideoSettingsType, AI = AISettignsType, controls = PlayerInput's ControlsType).
        /// </summary>
        private static void Settings(string s)
        {
            var settings = Tables.Add<SettingsViewer>(s.TrimEnd('/'));
            Tables.Set(settings, "_inputNameChange", Control<InputField>(s + "inputNameChange", settings, "OnNameInputChange"));
            Tables.Set(settings, "_ChangeNameButton", Button(s + "changeNameButton", settings, "ChangeName"));
            Tables.Set(settings, "_musicToggle", Control<Toggle>(s + "musicToggle", settings, "OnMusicChange"));
            Tables.Set(settings, "_soundToggle", Control<Toggle>(s + "soundToggle", settings, "OnSoundChange"));
            var regions = Enum.GetNames(typeof(CloudRegionCode)).Where(r => r != CloudRegionCode.none.ToString());
            Tables.Set(settings, "_regionDropdown", Dropdown(s + "regionDropdown", regions, settings, "OnRegionChange"));
            Tables.Set(settings, "_videoSettingsDropdown", Dropdown(s + "videoSettingsDropdown", Enum.GetNames(typeof(VideoSettingsType)), settings, "OnVideoSettingsChange"));
            Tables.Set(settings, "_AISettingsDropdown", Dropdown(s + "AISettingsDropdown", Enum.GetNames(typeof(AISettignsType)), settings, "OnAISettingsChange"));
            Dropdown(s + "controlsDropdown", new[] { "AutoAim", "MovementAim", "MovementAim2" }, settings, "OnControlsSettingsChange");
            Tables.Object(s + "languageViewer", typeof(LanguageViewer));
            Tables.Object(s + "flagViewer", typeof(SVGImporter.SVGImage), typeof(FlagViewer));
            Tables.Set(Tables.Add<PingViewer>(s + "pingViewer"), "hideOnAwake", false);
            Back(s.TrimEnd('/'));
        }

        /// <summary>
        /// One tab and one list per LeaderboardTypes, in the enum's order (the order LeaderboardViewer
        /// indexes its lists by).
        /// </summary>
        private static void Leaderboard(string l)
        {
            var board = Tables.Add<LeaderboardViewer>(l.TrimEnd('/'));
            var lists = new List<LeaderboardCategoryViewer>();
            var tabs = new List<LeaderboardToggleViewer>();
            foreach (LeaderboardTypes type in Enum.GetValues(typeof(LeaderboardTypes)))
            {
                string name = type.ToString().ToLower();
                var tab = Tables.Add<LeaderboardToggleViewer>(l + name + "Toggle");
                Tables.Set(tab, "toggleData", type);
                tabs.Add(tab);
                var list = MenuPrefabs.Part<LeaderboardCategoryViewer>(board.gameObject, name + "Leaderboard");
                Tables.Set(list, "leaderboardItemPrefab", MenuPrefabs.Load<LeaderboardItemViewer>(MenuPrefabs.LeaderboardItem));
                Tables.Set(list, "scrollRect", Scroll(list.gameObject));
                lists.Add(list);
            }

            Tables.Set(board, "leaderboardsViewers", lists);
            Tables.Set(board, "leaderboardsButtons", tabs);
            Tables.Set(board, "loadingViewer", MenuPrefabs.Loading(board.gameObject, "loadingViewer"));
            Back(l.TrimEnd('/'));
        }

        /// <summary>
        /// The collection: category tabs, tile grid, item description, preview, powerup slots, and the
        /// unlock / upgrade buttons (left to the leaf rule: StoreWindow adds their listeners).
        /// </summary>
        private static void Store(StoreWindow store, MenuGUI gui)
        {
            const string p = "Canvas/StoreWindow/";
            var tiles = Tables.Add<StoreCategoryViewer>(p + "storeCategoryView");
            Tables.Set(tiles, "storeItemViewerPrefab", MenuPrefabs.Load<StoreItemViewer>(MenuPrefabs.StoreItem));
            Tables.Object(p + "storeCategoryView/content", typeof(CustomToggleGroup));

            const string d = p + "itemDescriptionPanelViewer/";
            var description = Tables.Add<DescriptionPanelViewer>(d.TrimEnd('/'));
            foreach (string text in new[] { "itemTitleText", "itemRarityText", "itemDescriptionText" })
            {
                Tables.Object(d + text, typeof(Text), typeof(LocalizedText));
            }

            Tables.Set(description, "_itemPriceContainer", Tables.Object(d + "itemPriceContainer"));
            Tables.Object(d + "itemPriceContainer/itemPriceViewer", typeof(CurrencyViewer));
            GameObject abilities = Tables.Object(d + "characterAbilitiesContainer");
            Tables.Set(description, "_characterAbilitiesContainer", abilities);
            Tables.Set(description, "_basicAbilityViewer", MenuPrefabs.Ability(abilities, "basicAbilityViewer"));
            Tables.Set(description, "_specialAbilityViewer", MenuPrefabs.Ability(abilities, "specialAbilityViewer"));
            Tables.Set(description, "_itemStatisticsContainer", Tables.Object(d + "itemStatisticsContainer"));
            Tables.Set(description, "_storeStatLineContentHolder", Tables.Object(d + "itemStatisticsContainer/storeStatLineContentHolder"));
            Tables.Set(description, "_storeStatLineViewerPrefab", MenuPrefabs.Load<StoreStatLineViewer>(MenuPrefabs.StatLine));

            Tables.Object(p + "storeCharacterViewer", typeof(MenuCharacterViewer));
            Tables.Set(store, "powerupsViewer", MenuPrefabs.Powerups(store.gameObject, "powerupsViewer"));
            var toggles = new List<StoreToggle>();
            foreach (ContentType type in new[] { ContentType.Character, ContentType.Weapon, ContentType.Helmet, ContentType.Skin, ContentType.Powerup })
            {
                var toggle = Tables.Add<StoreToggle>(p + type.ToString().ToLower() + "Toggle");
                Tables.Set(toggle, "toggleData", type);
                toggles.Add(toggle);
            }

            Tables.Set(store, "toggles", toggles);
            Tables.Object(p + "progressViewer", typeof(PurchasesProgressViewer));
            Button(p + "homeButton", gui, "ToMainWindow");
        }

        /// <summary>
        /// Play modes, then character select, then the lobby. A mode button records the mode
        /// (PlayWindow) and opens character select (MenuGUI), as NotificationsCallback does too.
        /// </summary>
        private static void Play(PlayWindow play, CharacterSelectWindow select, PregameLobbyWindow lobby, MenuGUI gui)
        {
            const string p = "Canvas/PlayWindow/";
            UiCall.Add(Button(p + "quickPlayButton", play, "OnQuickPlayButtonClicked").gameObject, gui, "ToCharacterSelectWindow");
            UiCall.Add(Button(p + "playWithFriendsButton", play, "OnPlayWithFriendsClicked").gameObject, gui, "ToCharacterSelectWindow");
            Button(p + "practiceButton", play, "OnPracticeButtonClicked");
            Button(p + "backButton", gui, "ToMainWindow");
            var invitations = Tables.Add<FriendsInvitationViewer>(p + "friendsInvitationViewer");
            Tables.Set(invitations, "friendViewerPrefab", MenuPrefabs.Load<FriendViewer>(MenuPrefabs.FriendOnline));
            Tables.Object(p + "friendsInvitationViewer/customToggleGroup", typeof(CustomToggleGroup));

            const string c = "Canvas/CharacterSelectWindow/";
            Tables.Object(c + "menuCharacterViewer", typeof(MenuCharacterViewer));
            var info = Tables.Add<CharacterInfoViewer>(c + "characterInfoViewer");
            Tables.Set(info, "powerupsViewer", MenuPrefabs.Powerups(info.gameObject, "powerupsViewer"));
            Tables.Set(info, "basicAbilityViewer", MenuPrefabs.Ability(info.gameObject, "basicAbilityViewer"));
            Tables.Set(info, "specialAbilityViewer", MenuPrefabs.Ability(info.gameObject, "specialAbilityViewer"));
            Tables.Set(select, "characterTogglePrefab", MenuPrefabs.Load<ChooseCharacterToggle>(MenuPrefabs.CharacterToggle));
            Button(c + "confirmButton", select, "OnConfirmButtonClicked");
            Button(c + "backButton", gui, "ToPlayWindow");

            // Four places: the local player takes the first; the others can invite a friend.
            const string l = "Canvas/PregameLobbyWindow/";
            Tables.Set(lobby, "playButton", Button<MultipleImageButton>(l + "playButton", lobby, "OnPlayButtonClicked"));
            Button(l + "homeButton", lobby, "OnHomeButtonClicked");
            var viewers = new List<MenuCharacterViewer>();
            var names = new List<Text>();
            var invites = new List<Button>();
            for (int i = 1; i <= 4; i++)
            {
                viewers.Add(Tables.Add<MenuCharacterViewer>(l + "player" + i + "/characterViewer"));
                names.Add(Tables.Add<Text>(l + "player" + i + "/nameText"));
                if (i > 1)
                {
                    invites.Add(Button(l + "player" + i + "/inviteFriendButton", gui, "ToFriendsListPopup"));
                }
            }

            Tables.Set(lobby, "playerViewer", viewers);
            Tables.Set(lobby, "playersNameText", names);
            Tables.Set(lobby, "inviteFriendButtons", invites);
        }

        /// <summary>
        /// The chest and its parts are shared by the window and the reward viewer; the effects are
        /// prefabs placed under the placeholders (left to the leaf rule).
        /// </summary>
        private static void ChestStore(ChestStoreWindow window, MenuGUI gui)
        {
            const string h = "Canvas/ChestStoreWindow/";
            var item = Tables.Add<ChestsItemViewer>(h + "chestsItemViewer");
            Tables.Object(h + "chestsCurrencyViewer", typeof(ChestsCurrencyViewer));
            Tables.Set(Tables.Object(h + "chestsCurrencyViewer/chestsText", typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>(), "textId", "ChestTitle002");

            var chest = new Dictionary<string, GameObject>
            {
                { "_chest", Tables.Object(h + "chest") },
                { "_chestGrayed", Tables.Object(h + "chest/chestGrayed") },
                { "_chestTop", Tables.Object(h + "chest/chestTop", typeof(Image)) },
                { "_chestBottom", Tables.Object(h + "chest/chestBottom", typeof(Image)) },
            };
            foreach (KeyValuePair<string, GameObject> part in chest)
            {
                Tables.Set(window, part.Key, part.Value);
                Tables.Set(item, part.Key, part.Value);
            }

            GameObject effect = Resources.Load<GameObject>(MenuPrefabs.ChestEffect);
            foreach (string field in new[] { "_effectCommonExplosion", "_effectEpicExplosion", "_effectLegendaryExplosion", "_effectCharacterExplosion", "_effectOpenChestCommon", "_effectOpenChestEpic", "_effectOpenChestLegendary", "_effectOpenChestCharacter", "_effectOpenedCommon", "_effectOpenedEpic", "_effectOpenedLegendary" })
            {
                Tables.Set(window, field, effect);
            }

            Tables.Set(window, "_homeButton", Button(h + "homeButton", gui, "ToMainWindow"));
            Tables.Set(window, "_openChestButton", Button(h + "openChestButton", window, "OpenChestButton"));
            Tables.Set(window, "_openChestButtonInvisible", Button(h + "chest/openChestButtonInvisible", window, "OpenChestButton"));
            Tables.Set(window, "_1chestButton", Button(h + "buyChestWithGoldButton", window, "BuyWithGoldButton"));
            Tables.Set(window, "_setChestButton", Button(h + "setChestButton", window, "BuyWithMoneyButton"));
            Tables.Set(window, "_pileChestButton", Button(h + "pileChestButton", window, "BuyWithMoneyButton"));
            Tables.Set(window, "_mountainChestButton", Button(h + "mountainChestButton", window, "BuyWithMoneyButton"));

            const string i = h + "chestsItemViewer/";
            Tables.Set(item, "_blackBackground", Tables.Object(i + "blackBackground", typeof(Image)));
            Tables.Set(item, "_itemIcon", Tables.Object(i + "itemIcon", typeof(Animator)));
            Tables.Set(item, "_icon", Tables.Object(i + "itemIcon/icon", typeof(Image)));
            Tables.Set(item, "_iconWhiteGlow", Tables.Object(i + "itemIcon/iconWhiteGlow"));
            Tables.Set(item, "_itemInfo", Tables.Object(i + "itemInfo"));
            foreach (string text in new[] { "itemName", "itemRarity", "itemType" })
            {
                // Hidden until the reveal shows the item's lines one by one.
                Text line = Tables.Add<Text>(i + "itemInfo/" + text);
                line.gameObject.SetActive(false);
                Tables.Set(item, "_" + text, line);
            }

            // The duplicate's "+ N" shows and hides with its message.
            Tables.Set(item, "_duplicateMessageAnimator", Tables.Add<Animator>(i + "duplicateMessage"));
            Tables.Set(item, "_duplicateGemsText", Tables.Add<Text>(i + "duplicateMessage/duplicateGemsText"));
            Tables.Set(item, "_clickOnBlackBackgroundButton", Button(i + "clickOnBlackBackgroundButton", item, "OnBlackBackgroundClick").gameObject);
            Tables.Add<DiamondsEmitter>(i + "diamondsEmitter")._diamond = Resources.Load<GameObject>(MenuPrefabs.Diamond);
        }

        private static void ScreenShots(ScreenShotsViewer shots)
        {
            const string g = "Canvas/ScreenShotsViewer/";
            Tables.Set(shots, "viewerPrefab", MenuPrefabs.Load<ScreenShotViewer>(MenuPrefabs.ScreenShot));
            Tables.Set(shots, "scroll", Scroll(shots.gameObject));
            var preview = Tables.Add<ScreenShotPreview>(g + "preview");
            Button(g + "preview/shareButton", preview, "OnShareButtonClicked");
            Button(g + "preview/closeButton", preview, "Hide");
            Button(g + "closeButton", shots, "Hide");
        }

        private static void Rate(RateViewer rate)
        {
            const string r = "Canvas/RateViewer/";
            Tables.Set(rate, "startWindow", Tables.Object(r + "startWindow"));
            Button(r + "startWindow/badButton", rate, "OnBadButtonClicked");
            Button(r + "startWindow/averageButton", rate, "OnAvarangeButtonClicked");
            Button(r + "startWindow/goodButton", rate, "OnGoodButtonClicked");
            Tables.Set(rate, "rateNowWindow", Tables.Object(r + "rateNowWindow"));
            Button(r + "rateNowWindow/rateNowButton", rate, "OnRateNowButtonClicked");
            Tables.Set(rate, "sendFeedbackWindow", Tables.Object(r + "sendFeedbackWindow"));
            Tables.Set(rate, "feedbackField", Tables.Add<InputField>(r + "sendFeedbackWindow/feedbackField"));
            Button(r + "sendFeedbackWindow/sendFeedbackButton", rate, "OnSendFeedbackButtonClicked");
            Button(r + "closeButton", rate, "OnCloseButtonClicked");
        }

        /// <summary>
        /// No code shows PopupsWindow itself: it shares the friends panel's root, so it counts as
        /// shown while that panel is open.
        /// </summary>
        private static void Popups(PopupsWindow popups)
        {
            const string f = "Canvas/PopupsWindow/friendsPanelViewer/";
            var friends = Tables.Add<FriendsPanelViewer>(f.TrimEnd('/'));
            GameObject root = Tables.Object(f + "objectsToHide");
            Tables.Set(friends, "objectsToHide", root);
            Tables.Set(popups, "objectsToHide", root);
            Tables.Set(friends, "friendOnlinePrefab", MenuPrefabs.Load<FriendViewer>(MenuPrefabs.FriendOnline));
            Tables.Set(friends, "friendInvitationPrefab", MenuPrefabs.Load<FriendViewer>(MenuPrefabs.FriendInvitation));
            Tables.Set(friends, "removeFriendsToggle", Control<Toggle>(f + "removeFriendsToggle", friends, "OnRemoveToggleClicked"));
            Tables.Set(friends, "noFriendsOnline", Label(f + "noFriendsOnline", "No friends online"));
            Tables.Set(friends, "noFriendsRequests", Label(f + "noFriendsRequests", "No friend requests"));
            Button(f + "addFriendButton", friends, "OnAddFrindButtonClicked");
            Button("Canvas/PopupsWindow/backButton", popups, "OnBackButtonClicked");
        }

        /// <summary>
        /// The three push-notification popups start closed; only the play invitation asks yes or no.
        /// </summary>
        private static void Notifications()
        {
            foreach (string name in new[] { "rewardNotificationView", "friendsInvitationNotificationVieww", "playInvitationNotificationVieww" })
            {
                string v = "Canvas/NotifcationReceiver/" + name;
                var view = Tables.Add<ReceivedNotificationView>(v);
                GameObject shown = Tables.Object(v + "/objectsToHide");
                Tables.Set(view, "objectsToHide", shown);
                Tables.Set(view, "message", Tables.Add<Text>(v + "/objectsToHide/message"));
                if (name.StartsWith("play"))
                {
                    Button(v + "/objectsToHide/yesButton", view, "OnYesButtonClicked");
                    Button(v + "/objectsToHide/noButton", view, "OnNoButtonClicked");
                }

                shown.SetActive(false);
            }
        }

        private static Button Button(string path, Component target, string method)
        {
            return Button<Button>(path, target, method);
        }

        private static T Button<T>(string path, Component target, string method) where T : Button
        {
            return Control<T>(path, target, method);
        }

        private static T Control<T>(string path, Component target, string method) where T : Component
        {
            T control = Tables.Add<T>(path);
            UiCall.Add(control.gameObject, target, method);
            return control;
        }

        private static Dropdown Dropdown(string path, IEnumerable<string> options, Component target, string method)
        {
            Dropdown dropdown = Control<Dropdown>(path, target, method);
            dropdown.options = options.Select(o => new Dropdown.OptionData(o)).ToList();
            return dropdown;
        }

        /// <summary>
        /// A back button that MenuSwitchButton wires to the MainWindow found at the root's "MainMenu".
        /// </summary>
        private static void Back(string panel)
        {
            Tables.Object(panel + "/backButton", typeof(Button), typeof(MenuSwitchButton));
        }

        private static RectTransform Label(string path, string text)
        {
            GameObject label = Tables.Object(path, typeof(RectTransform), typeof(Text));
            label.GetComponent<Text>().text = text;
            return (RectTransform)label.transform;
        }

        private static ScrollRect Scroll(GameObject owner)
        {
            var scroll = MenuPrefabs.Part<ScrollRect>(owner, "scroll");
            scroll.content = (RectTransform)MenuPrefabs.Part(owner, "scroll/content", typeof(RectTransform)).transform;
            return scroll;
        }
    }
}
