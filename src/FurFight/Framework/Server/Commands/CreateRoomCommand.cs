/*
 * Creates a Photon room in one of three ways: from ready-made RoomOptions, as a public room
 * matched by rating, or as a hidden room with a given name. Listeners hear
 * CreateOrJoinRoomsStarted before any request is sent.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.EventSystem;

using ExitGames.Client.Photon;

namespace FurFight.Framework.Server.Commands
{
    public sealed class CreateRoomCommand : BaseServerCommand<string, string>
    {
        public RoomData roomData;
        public CreateRoomCommand() {

        }

        public override void Execute() {

            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.CreateOrJoinRoomsStarted);
            if (roomData != null && roomData.RoomOptions != null) {
                // Ready-made options take priority over every other field; the room gets a
                // server-assigned name and no typed lobby.
                PhotonNetwork.CreateRoom(null, roomData.RoomOptions, null);
				return;
            }

			// An empty name makes a visible, server-named room; the rating range is stored and
			// listed in the lobby so JoinRoomCommand can match it.
			if (roomData.RoomName == string.Empty) {
                RoomOptions options = new RoomOptions {
                    maxPlayers = GameConstants.MAX_PLAYER_IN_ROOM,
                    customRoomProperties = new Hashtable {{"MinRating", roomData.MinRating}, {"MaxRating", roomData.MaxRating},},
                    customRoomPropertiesForLobby = new string[] {"MinRating", "MaxRating"}
                };
				PhotonNetwork.CreateRoom(null, options, PhotonNetwork.lobby);
			} else {
                // A hidden room is not listed in the lobby, so it can only be joined by name, as
                // JoinRoomCommand does for friends' rooms. Its rating properties are not exposed
                // to the lobby.
                RoomOptions options = new RoomOptions {
                    isVisible = false,
                    maxPlayers = GameConstants.MAX_PLAYER_IN_ROOM,
                    customRoomProperties = new Hashtable { { "MinRating", roomData.MinRating }, { "MaxRating", roomData.MaxRating }, }
                };

				PhotonNetwork.CreateRoom(roomData.RoomName, options, PhotonNetwork.lobby);
			}
        }
    }
}
