/*
 * Main menu hub that opens one sub-viewer at a time (settings, credits, leaderboard and others)
 * and remembers the one before it for Back. Show closes any open sub-viewer and refreshes the
 * custom message from DataHelper.GlobalData.Info. It also passes the new and completed quest
 * counts from QuestsManager to the achievements button. Chat opens through ChatWorker and takes no
 * part in this viewer history.
 */
using FurFight.Framework.Chat;
using FurFight.Framework.Constans;
using FurFight.Framework.Helpers;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Services;
using FurFight.Framework.Social;
using FurFight.GUI.Viewers;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI.Windows
{
    public sealed class MainWindow : MainMenuWindow
    {
        #region inner_types

        #endregion

        #region attributes

        #region serialize_fields

        [SerializeField]
        private BaseViewer achievementViewer;

        [SerializeField]
        private BaseViewer coconutFallViewer;

        [SerializeField]
        private BaseViewer creditsViewer;

        [SerializeField]
        private BaseViewer privacyPolicyViewer;

        [SerializeField]
        private BaseViewer settingsViewer;

        [SerializeField]
        private BaseViewer termsOfServiceViewer;

        private BaseViewer previousViewer;

        private BaseViewer currentViewer;

        [SerializeField]
        private BaseViewer leaderboardViewer;

        [SerializeField]
        private Text customMessageText;

        [SerializeField]
        private AchievementsMenuButton achievementsMenuButton;

        #endregion

        #region public_attributes

        #endregion

        #region protected_attributes

        #endregion

        #region private_attributes

        #endregion

        #endregion

        #region properties

        #endregion

        #region methods

        public override void Show()
        {
            base.Show();

            if (currentViewer != null)
            {
                currentViewer.Hide();
            }
            currentViewer = null;
            // A null Info leaves the text as it was.
            if (DataHelper.GlobalData.Info != null)
            {
                customMessageText.text = DataHelper.GlobalData.Info;
            }
            QuestsManager questsManager = Container.Get<QuestsManager>();
            achievementsMenuButton.Show(new AchievementsMenuButton.AchievementsMenuButtonData(questsManager.NewQuestsAvailable, questsManager.CompletedQuests));
        }

        #region public_methods

        public void OnTermsOfServiceButtonClicked()
        {
            ChangeWindowState(termsOfServiceViewer);
        }

        public void OnPrivacyPolicyButtonClicked()
        {
            ChangeWindowState(privacyPolicyViewer);
        }

        public void OnCreditsButtonClicked()
        {
            ChangeWindowState(creditsViewer);
        }

        public void OnAchievementsButtonClicked()
        {
            ChangeWindowState(achievementViewer);
        }

        public void OnCoconutButtonClicked()
        {
            ChangeWindowState(coconutFallViewer);
        }

        public void OnSettingsButtonClicked()
        {
            ChangeWindowState(settingsViewer);
        }

        public void OnLeaderboardButtonClicked()
        {
            ChangeWindowState(leaderboardViewer);
        }

        /// <summary>
        /// Hides the current viewer and makes previousViewer current without calling Show on it;
        /// previousViewer itself is not changed. For example, opening Settings then Credits gives
        /// previous = Settings and current = Credits. Back then hides Credits and makes Settings
        /// current, a viewer this class never hid.
        /// </summary>
        public void OnBackButtonClicked()
        {
            if (currentViewer != null)
            {
                currentViewer.Hide();
            }
            currentViewer = previousViewer;
        }

        public void OnPhotonChatButtonClicked()
        {
            ChatWorker.Instance.Show();
        }

        /// <summary>
        /// Keeps only one level of history. The old current viewer becomes previousViewer but is
        /// not hidden here, so it can stay visible under the new one.
        /// </summary>
        private void ChangeWindowState(BaseViewer viewer)
        {
            previousViewer = currentViewer;
            currentViewer = viewer;
            currentViewer.Show();
        }

        private void UpdateCustomMessageText(string text)
        {
            customMessageText.text = text;
        }

        #endregion

        #endregion
    }
}
