// Stand-in for PUN 1.x Photon.MonoBehaviour (cached photonView) and Photon.PunBehaviour (overridable callbacks).
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        private PhotonView cachedView;

        public PhotonView photonView
        {
            get
            {
                if (cachedView == null) cachedView = GetComponent<PhotonView>();
                return cachedView;
            }
        }
    }

    /// <summary>PhotonNetwork sends these by name to every active MonoBehaviour; override the ones needed.</summary>
    public class PunBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Real PUN's PunBehaviour declares more overridable callbacks than these, among them
        /// OnLeftLobby, OnReceivedRoomListUpdate and OnPhotonInstantiate; this stub offers only the
        /// ones listed here.
        /// </summary>
        public virtual void OnConnectedToPhoton() { }
        public virtual void OnConnectedToMaster() { }
        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
        public virtual void OnConnectionFail(DisconnectCause cause) { }
        public virtual void OnDisconnectedFromPhoton() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
        public virtual void OnPhotonCustomRoomPropertiesChanged(ExitGames.Client.Photon.Hashtable propertiesThatChanged) { }
    }
}
