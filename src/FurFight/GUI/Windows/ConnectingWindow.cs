/*
 * Shows connection status text that arrives through the ConnectionStatusChanged event and lets the
 * player cancel by disconnecting from Photon.
 */
using UnityEngine;
using UnityEngine.UI;
using FurFight.GUI.Windows;
using FurFight.Framework.EventSystem;

namespace FurFight.GUI.Windows
{
    public sealed class ConnectingWindow : MainMenuWindow
    {
        #region inner_types

        #endregion

        #region attributes

        #region serialize_fields

        [SerializeField]
        private Text connectionStatusText;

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
            // Subscribed in Awake and removed in OnDestroy, not in Show and Hide, so the status
            // text keeps updating while the window is hidden.
            EventHolder.Dispatcher.AddListener<string>(GlobalEvents.ConnectionStatusChanged, UpdateConnectionStatusText);
        }

        private void OnDestroy()
        {
            EventHolder.Dispatcher.RemoveListener<string>(GlobalEvents.ConnectionStatusChanged, UpdateConnectionStatusText);
        }


        #region public_methods

        public void UpdateConnectionStatusText(string text)
        {
            connectionStatusText.text = text;
        }

        public void OnCancelConnectionButtonClicked()
        {
            PhotonNetwork.Disconnect();
        }

        #endregion



        #endregion
    }
}
