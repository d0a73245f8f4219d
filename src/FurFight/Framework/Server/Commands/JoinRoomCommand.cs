/*
 * Announces CreateOrJoinRoomsStarted, then joins a friend's room by name or a random room whose
 * rating range matches exactly.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.EventSystem;

using UnityEngine;
using ExitGames.Client.Photon;


namespace FurFight.Framework.Server.Commands
{
    public sealed class JoinRoomCommand : BaseServerCommand<string, object[]>
    {
        public RoomData roomData;
        public JoinRoomCommand() {

        }

        public override void Execute() {

            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.CreateOrJoinRoomsStarted);

            if (roomData != null && roomData.FriendsRoom) {
                PhotonNetwork.JoinRoom(roomData.RoomName);
            } else {
                // Photon matches these by equality, so a room made with 1000 and 1200 is found
                // only by that exact pair. It is also found only when its rating keys are listed
                // for the lobby.
                Hashtable expectedCustomRoomProperties = new Hashtable { { "MinRating", roomData.MinRating }, { "MaxRating", roomData.MaxRating } };
                Debug.Log("Joining room rating: " + roomData.MinRating );
                PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, GameConstants.MAX_PLAYER_IN_ROOM);
            }
        }
    }
}
