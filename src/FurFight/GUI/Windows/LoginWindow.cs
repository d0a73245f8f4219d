/*
 * Collects a player name, saves it locally and starts a display-name update, and shows status
 * messages that arrive on UpdateNameStatusChanged. Every status message calls Show again, which
 * reopens the name input panel. This includes the empty-name warning that this window broadcasts
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Helpers;
using FurFight.Framework.Server.Commands;
using FurFight.GUI.Windows;

namespace FurFight.GUI.Windows
{
    public sealed class LoginWindow : MainMenuWindow
    {
        #region inner_types

        #endregion

        #region attributes

        #region serialize_fields

        [SerializeField]
        private Text loginStatusText;

        [SerializeField]
        private RectTransform loginInputPanel;

        [SerializeField]
        private InputField loginNameField;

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

        protected override void Awake()
        {
            base.Awake();
            // Subscribed for the whole lifetime of the window, so a status message that arrives
            // while the window is hidden also shows it.
            EventHolder.Dispatcher.AddListener<string>(GlobalEvents.UpdateNameStatusChanged, OnLoginStatusChanged);
        }

        private void OnDestroy()
        {
            EventHolder.Dispatcher.RemoveListener<string>(GlobalEvents.UpdateNameStatusChanged, OnLoginStatusChanged);
        }

        public override void Show()
        {
            base.Show();
            loginInputPanel.gameObject.SetActive(true);
        }

        #region public_methods


        public void OnLoginButtonClicked()
        {
            // A non-empty name is saved under PLAYER_NAME_KEY before UpdateDisplayNameCommand
            // runs, and then the panel is hidden. An empty name goes through the event instead: ""
            // leads to the warning, then OnLoginStatusChanged, then Show, and the panel is visible
            // again.
            if (!string.IsNullOrEmpty(loginNameField.text))
            {
                SaverAndLoader.Save(GameConstants.PLAYER_NAME_KEY, loginNameField.text);
                loginStatusText.text = string.Empty;
                new UpdateDisplayNameCommand().Execute();
                loginInputPanel.gameObject.SetActive(false);
            }
            else
            {
                EventHolder.Dispatcher.Broadcast(GlobalEvents.UpdateNameStatusChanged, "Please, enter a name");
            }
        }

        #endregion




        private void OnLoginStatusChanged(string text)
        {
            loginStatusText.text = text;
            Show();
        }

        #endregion
    }
}
