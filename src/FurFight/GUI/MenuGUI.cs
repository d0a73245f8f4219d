/*
 * Switches the main-menu scene between windows, one visible at a time, in response to UI buttons
 * and Photon network events. SetMenuState looks the requested state up in a map built on first
 * use, hides the window that was showing and shows the new one. Connection events lead to the main
 * or connecting window, and room creation or joining hides the connecting window. A start state
 * left in GameData by the podium scene picks the first window shown after connecting. Listeners
 * are registered in Awake and removed in OnDestroy.
 */
using UnityEngine;

using System.Collections.Generic;

using FurFight.Framework.EventSystem;
using FurFight.Framework.Utils;

using FurFight.GUI.States;
using FurFight.GUI.Windows;
using FurFight.Framework.Constans;

using FurFight.GUI.Viewers;

using FurFight.Framework.Data;
using FurFight.Framework.Helpers;


namespace FurFight.GUI
{
    /// <summary>
    /// GUI for the menu scene in the game
    /// </summary>
    public sealed class MenuGUI : MonoBehaviour
    {
        #region fields

#pragma warning disable 0414

        [SerializeField]
        private MainMenuWindow mainWindow;
        [SerializeField]
        private MainMenuWindow loginWindow;
        [SerializeField]
        private MainMenuWindow storeWindow;
        [SerializeField]
        private MainMenuWindow playWindow;
        [SerializeField]
        private MainMenuWindow feedbackWindow;
        [SerializeField]
        private MainMenuWindow connectingWindow;
        [SerializeField]
        private MainMenuWindow chestStoreWindow;
        [SerializeField]
        private MainMenuWindow pregameLobbyWindow;
        [SerializeField]
        private MainMenuWindow characterSelectWindow;

        [SerializeField]
        private RateViewer rateViewer;

        [SerializeField]
        private PopupsWindow popupsWindow;

#pragma warning restore 0414

        /// <summary>
        /// Built lazily by Init on the first SetMenuState, so it is ready even when Awake switches
        /// windows before anything else runs.
        /// </summary>
        private Dictionary<MenuStates, MainMenuWindow> windows;

        /// <summary>
        /// Holds the window now shown. It is null before the first switch and after OnRoomJoined,
        /// and SetMenuState compares against it to skip repeated requests.
        /// </summary>
        private MainMenuWindow currentWindow;
        private MainMenuWindow previousWindow;


        #endregion



        public void Awake ()
        {
            // Connection and disconnection both route through SetMenuState, so repeated events for
            // the same state do nothing.
            PhotonEventHolder.Dispatcher.AddListener (PhotonEvents.OnConnectedToPhoton, ToMainWindow);
            PhotonEventHolder.Dispatcher.AddListener (PhotonEvents.OnDisconnectedFromPhoton, ToConnectionWindow);

            // Starting to create or join a room reuses the connecting window as a waiting screen
            // until OnCreatedRoom or OnJoinedRoom hides it.
            PhotonEventHolder.Dispatcher.AddListener (PhotonEvents.CreateOrJoinRoomsStarted, ToConnectionWindow);
            PhotonEventHolder.Dispatcher.AddListener (PhotonEvents.OnCreatedRoom, OnRoomJoined);
            PhotonEventHolder.Dispatcher.AddListener (PhotonEvents.OnJoinedRoom, OnRoomJoined);

            // When the scene loads with the client already connected, the main window (or the one
            // the podium requested) is shown immediately instead of waiting for a connection
            // event.
            if (PhotonNetwork.connected) {
                ToMainWindow ();
            }
        }

        private void OnDestroy ()
        {
            PhotonEventHolder.Dispatcher.RemoveListener (PhotonEvents.OnConnectedToPhoton, ToMainWindow);
            PhotonEventHolder.Dispatcher.RemoveListener (PhotonEvents.OnDisconnectedFromPhoton, ToConnectionWindow);

            PhotonEventHolder.Dispatcher.RemoveListener (PhotonEvents.CreateOrJoinRoomsStarted, ToConnectionWindow);
            PhotonEventHolder.Dispatcher.RemoveListener (PhotonEvents.OnCreatedRoom, OnRoomJoined);
            PhotonEventHolder.Dispatcher.RemoveListener (PhotonEvents.OnJoinedRoom, OnRoomJoined);
        }

        public void SetMenuState (MenuStates state)
        {
            if (windows == null) {
                Init ();
            }

            // The dictionary indexer throws KeyNotFoundException for a state not added in Init.
            // Asking for the window already shown returns here without hiding or reshowing it.
            if (windows [state] == currentWindow) {
                return;
            }

            previousWindow = currentWindow;
            currentWindow = windows [state];

            // Both checks let an unassigned window field or a cleared currentWindow pass without a
            // call on null.
            if (previousWindow != null) {
                previousWindow.Hide ();
            }

            if (currentWindow != null) {
                currentWindow.Show ();
            }
        }


        #region callbacks from UI


        /// <summary>
        /// Go to store from main window
        /// </summary>
        public void ToStoreWindow ()
        {
            SetMenuState (MenuStates.Store);
        }

        /// <summary>
        /// Go to login window from main window
        /// </summary>
        public void ToLoginWindow ()
        {
            SetMenuState (MenuStates.Login);
        }

        /// <summary>
        /// The first call after a podium exit opens the window that exit named instead.
        /// </summary>
        public void ToMainWindow ()
        {
            GameData.MenuStartState start = GameData.menuStartState;
            // Cleared before switching so only the first call after the podium honours its choice.
            // For example, Chests opens ChestStore, Collection opens Store, None opens Main, and
            // any later call opens Main.
            GameData.menuStartState = GameData.MenuStartState.None;
            SetMenuState (start == GameData.MenuStartState.Chests ? MenuStates.ChestStore
                : start == GameData.MenuStartState.Collection ? MenuStates.Store : MenuStates.Main);
        }

        public void ToPlayWindow ()
        {
            SetMenuState (MenuStates.Play);
        }

        public void ToFeedBackWindow ()
        {
            SetMenuState (MenuStates.Feedback);
        }

        public void ToConnectionWindow ()
        {
            SetMenuState (MenuStates.Connecting);
        }

        public void ToPregameLobbyWindow ()
        {
            SetMenuState (MenuStates.PregameLobby);
        }

        public void ToCharacterSelectWindow ()
        {
            SetMenuState (MenuStates.CharacterSelect);
        }

        public void ToChestStoreWindow ()
        {
            SetMenuState (MenuStates.ChestStore);
        }

        public void ToFriendsListPopup ()
        {
            // The friends list and the rate viewer open on top of the current window and leave
            // currentWindow unchanged.
            popupsWindow.OnFriendsPopupShow ();
        }

        public void ToRateUsWindow ()
        {
            rateViewer.Show ();
        }

        #endregion





        #region photon and end of connection callbacks from menu window

        /// <summary>
        /// Hides the connecting window directly, without SetMenuState, so currentWindow is cleared
        /// here and a later connecting state shows it again.
        /// </summary>
        private void OnRoomJoined ()
        {
            connectingWindow.Hide();
            // With currentWindow null, the next SetMenuState sets previousWindow to null and hides
            // nothing, since the connecting window is already hidden.
            currentWindow = null;
        }
        #endregion

        /// <summary>
        /// Take screenshot by clicking on this button (just for ability to take a screenshot from ios device)
        /// </summary>
        public void OnScreenShotButtonClicked ()
        {
            // Captures from the first Camera found in the scene at 1024×768 into the screenshots
            // directory from GameConstants.
            FurFight.Framework.Utils.Screen.TakeScreenShot (FindObjectOfType<Camera> (), 1024, 768, 20, GameConstants.SCREENSHOTS_DIRECTORY_PATH);
        }


        /// <summary>
        /// Initializes fields
        /// </summary>
        private void Init ()
        {
            // Maps every menu state this class switches to onto its serialized window. A field
            // left unassigned maps to null, which SetMenuState tolerates.
            windows = new Dictionary<MenuStates, MainMenuWindow> {
                {
                    MenuStates.Connecting,
                    connectingWindow
                }, {
                    MenuStates.Feedback,
                    feedbackWindow
                }, {
                    MenuStates.Login,
                    loginWindow
                }, {
                    MenuStates.Main,
                    mainWindow
                }, {
                    MenuStates.Play,
                    playWindow
                }, {
                    MenuStates.Store,
                    storeWindow
                }, {
                    MenuStates.PregameLobby,
                    pregameLobbyWindow
                }, {
                    MenuStates.CharacterSelect,
                    characterSelectWindow
                }, {
                    MenuStates.ChestStore,
                    chestStoreWindow
                }
            };
        }
    }
}
