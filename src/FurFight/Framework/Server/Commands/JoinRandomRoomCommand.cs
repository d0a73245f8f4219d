/*
 * Announces CreateOrJoinRoomsStarted and then asks Photon to join any open room, with no rating or
 * player-count filter.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.EventSystem;
using UnityEngine;
using ExitGames.Client.Photon;

namespace FurFight.Framework.Server.Commands
{
    public sealed class JoinRandomRoomCommand : BaseServerCommand<string, object[]>
    {
        public RoomData roomData;
        public JoinRandomRoomCommand() {

        }

        public override void Execute() {

            PhotonEventHolder.Dispatcher.Broadcast(PhotonEvents.CreateOrJoinRoomsStarted);
            PhotonNetwork.JoinRandomRoom();
        }
    }
}
