namespace FurFight.Framework.Managers
{
    using EventSystem;
    using Helpers;
    using Constans;
    using Server.Commands;
    using Server.Helpers;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Persists across scenes. It forwards PUN callbacks to PhotonEventHolder so services that are
    /// not MonoBehaviours, such as LobbyManager, can react.
    /// </summary>
    public sealed class NetworkManager : Photon.PunBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            PhotonNetwork.sendRate = 21;
            PhotonNetwork.sendRateOnSerialize = 21;
            // With this set, other clients follow level loads that the master client makes through
            // PhotonNetwork.LoadLevel.
            PhotonNetwork.automaticallySyncScene = true;
            // The lobby is joined explicitly by LobbyManager after the client connects to master.
            PhotonNetwork.autoJoinLobby = false;
        }

        private void OnDestroy()
        {
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // The disconnect callback below reconnects unless IsFirstTutorial is set.
                Disconnect();
            }
        }

        private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
        {
            Connect();
        }

        public override void OnConnectedToPhoton()
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnConnectedToPhoton);
            // From the first connection on, every scene load reconnects when the connection is gone.
            SceneManager.sceneLoaded -= OnSceneWasLoaded;
            SceneManager.sceneLoaded += OnSceneWasLoaded;
            EventHolder.Dispatcher.Broadcast(GlobalEvents.ConnectionStatusChanged, "Connecting...");
            // The fallback name is the product name plus TickCount % 1000. A TickCount of
            // 123456789 appends 789. A negative TickCount yields a negative remainder, so the name
            // gets a minus sign.
            PhotonNetwork.playerName = SaverAndLoader.Load(GameConstants.PLAYER_NAME_KEY, Application.productName + System.Environment.TickCount % 1000);

            // The cloud region is recorded only on the first connection that has no saved region.
            if (!SaverAndLoader.HasData(GameConstants.REGION_KEY))
            {
                SaverAndLoader.Save(GameConstants.REGION_KEY, (int)PhotonNetwork.networkingPeer.CloudRegion);
            }
        }

        public override void OnConnectedToMaster()
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnConnectedToMaster);
        }

        public override void OnJoinedRoom()
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnJoinedRoom);

            // Only the master client loads the tutorial scene.
            if (PhotonNetwork.isMasterClient)
            {
                if (DataHelper.GlobalData.IsTutorial)
                    ScenesLoader.LoadScene(GameScenes.Tutorial);
            }
        }

        public override void OnCreatedRoom()
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnCreatedRoom);
        }

        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnPhotonRandomJoinFailed, codeAndMsg);
        }

        public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnPhotonJoinRoomFailed, codeAndMsg);
        }

        public override void OnDisconnectedFromPhoton()
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnDisconnectedFromPhoton);

            // Reconnects automatically unless the first tutorial is running.
            if (!DataHelper.GlobalData.IsFirstTutorial)
            {
                ConnectToPhotonCommand command = new ConnectToPhotonCommand();
                command.Execute();
            }
        }

        public override void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnFailedToConnectToPhoton, cause);
            // A failed connection is retried regardless of the tutorial state.
            ConnectToPhotonCommand command = new ConnectToPhotonCommand();
            command.Execute();
        }

        public override void OnConnectionFail(DisconnectCause cause)
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnConnectionFail, cause);
        }

        public override void OnLeftRoom()
        {
            ScenesLoader.LoadScene(GameScenes.MainMenu);
        }

        public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnPhotonPlayerConnected, newPlayer);
        }

        public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.OnPhotonPlayerDisconnected, otherPlayer);
        }

        public void Disconnect()
        {
            // Both methods do nothing when already in the target state.
            if (!PhotonNetwork.connected)
                return;

            PhotonNetwork.Disconnect();
        }

        public void Connect()
        {   
            if (PhotonNetwork.connected)
                return;

            var command = new ConnectToPhotonCommand();
            command.Execute();
        }
    }
}
