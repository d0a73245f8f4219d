/*
 * Names twelve networking events, most of them named like Photon connection and room callbacks.
 * They are numbered implicitly from 0, so declaration order sets each value.
 */
namespace FurFight.Framework.EventSystem
{
    public enum PhotonEvents
    {
        CreateOrJoinRoomsStarted,
        OnConnectedToMaster,
        OnPhotonRandomJoinFailed,
        OnCreatedRoom,
        OnPhotonJoinRoomFailed,
        OnJoinedRoom,
        OnConnectionFail,
        OnFailedToConnectToPhoton,
        OnDisconnectedFromPhoton,
        OnConnectedToPhoton,
        OnPhotonPlayerConnected,
        OnPhotonPlayerDisconnected
    }
}
