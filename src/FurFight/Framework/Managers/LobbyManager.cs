/*
 * Matchmaking service that wraps Photon lobby and room requests in command objects and reacts to
 * Photon events relayed through PhotonEventHolder. Its main path, JoinRoom, resets the search
 * state and runs TryToJoinRoom as a UniRx coroutine. The coroutine takes the available rooms from
 * RoomsManager as a stack and tries them one at a time. The join-failed handlers count each
 * failure in attemptsLeft. If no join succeeds, it creates a room from RoomsManager.GetRoom.
 * ResetJoinRoom stops the running search and clears the stack and counter; it runs before each
 * search and whenever a room is created.
 */
namespace FurFight.Framework.Managers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Constans;
    using Data;
    using Data.Records;
    using EventSystem;
    using Helpers;
    using Server.Commands;
    using Server.Helpers;
    using Services;
    using UniRx;
    using UnityEngine;

    public sealed class LobbyManager : IService
    {
        /// <summary>
        /// Seconds waited after each lobby or room join request before the coroutine checks state
        /// again.
        /// </summary>
        private const float DELAY = 2f;

        /// <summary>
        /// Rooms not yet tried in the current search; TryToJoinRoom replaces it with RoomsManager's
        /// stack.
        /// </summary>
        private Stack<RoomRecord> targetRooms = new Stack<RoomRecord>();
        /// <summary>
        /// Compared with targetRooms.Count to tell whether the failure of the last attempt has
        /// arrived.
        /// </summary>
        private int attemptsLeft = 0;
        /// <summary>
        /// Subscription of the running search; disposing it stops TryToJoinRoom.
        /// </summary>
        private IDisposable cancelCoroutine;

        public LobbyManager()
        {
            PhotonEventHolder.Dispatcher.AddListener(PhotonEvents.OnConnectedToMaster, OnConnectedToMaster);
            PhotonEventHolder.Dispatcher.AddListener<object[]>(PhotonEvents.OnPhotonJoinRoomFailed, OnPhotonJoinRoomFailed);
            PhotonEventHolder.Dispatcher.AddListener<object[]>(PhotonEvents.OnPhotonRandomJoinFailed, OnPhotonRandomJoinFailed);
            PhotonEventHolder.Dispatcher.AddListener(PhotonEvents.OnCreatedRoom, OnCreatedRoom);
            RoundEventHolder.Dispatcher.AddListener(RoundEvents.MatchmakingDone, OnMatchmakingDone);

            // If Photon is already connected, joins the lobby now, because the OnConnectedToMaster
            // listener above was added after that connection was made.
            if (PhotonNetwork.connected)
                JoinLobby();
        }

        Type IService.ServiceType => typeof(LobbyManager);

        private void OnConnectedToMaster()
        {
            PhotonNetwork.playerName = DataHelper.GlobalData.UserName;

            if (!PhotonNetwork.insideLobby)
                JoinLobby();
        }

        /// <summary>
        /// Both failure handlers only decrement the counter; TryToJoinRoom sees it fall to the
        /// stack size and moves on to the next room.
        /// </summary>
        private void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            attemptsLeft--;
        }

        private void OnCreatedRoom()
        {
            // Ends any room search, then runs and clears the one-shot callback that
            // InvitationsHelper left waiting for room creation.
            ResetJoinRoom();

            if (InvitationsHelper.waitForRoomCreate != null)
                InvitationsHelper.waitForRoomCreate();

            InvitationsHelper.waitForRoomCreate = null;
        }

        private void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            attemptsLeft--;
        }

        private void OnMatchmakingDone()
        {
            // Once matchmaking is done, the current room is hidden and closed so no other player
            // can find or join it.
            if (PhotonNetwork.room != null)
            {
                PhotonNetwork.room.visible = false;
                PhotonNetwork.room.open = false;
            }
        }

        public void CreateTutorialRoom()
        {
            CreateRoomCommand command = new CreateRoomCommand();
            command.roomData = new RoomData()
            {
                RoomOptions = new RoomOptions()
                {
                    maxPlayers = 1,
                    isVisible = false
                }
            };

            command.Execute();
        }

        public void JoinLobby()
        {
            JoinLobbyCommand joinLobby = new JoinLobbyCommand();
            joinLobby.Execute();
        }

        public void JoinRandomRoom()
        {
            JoinRandomRoomCommand joinRandom = new JoinRandomRoomCommand();
            joinRandom.Execute();
        }

        public void JoinRoom()
        {
            ResetJoinRoom();
            // The disposable is kept so ResetJoinRoom can cancel this search.
            cancelCoroutine = Observable.FromCoroutine(TryToJoinRoom).Subscribe();
        }

        public void LeaveRoom()
        {
            PhotonNetwork.LeaveRoom();
        }

        public void JoinRoom(string roomName)
        {
            JoinRoomCommand joinRoom = new JoinRoomCommand();
            // Joins by name and passes zero for both rating bounds.
            joinRoom.roomData = new RoomData(roomName, 0, 0, true);
            joinRoom.Execute();
        }

        public void ResetJoinRoom()
        {
            if (cancelCoroutine != null)
                cancelCoroutine.Dispose();

            attemptsLeft = 0;
            targetRooms = new Stack<RoomRecord>();
        }

        public void CreateFriendsRoom()
        {
            CreateRoomCommand command = new CreateRoomCommand();
            RoomRecord room = RoomsManager.GetRoom();
            // The name joins the room record's name, the user name and FRIENDS_ROOM_LABEL in that
            // order.
            string roomName = room.RoomName + DataHelper.GlobalData.UserName + GameConstants.FRIENDS_ROOM_LABEL;
            command.roomData = new RoomData(roomName, room.MinRating, room.MaxRating, true);

            command.Execute();
        }

        private IEnumerator TryToJoinRoom()
        {
            RoomRecord targetRoom = null;
            RoomData roomData = null;
            targetRooms = RoomsManager.GetAvailableRooms() as Stack<RoomRecord>;
            // Starting the counter equal to the stack size lets the inner loop make its first
            // attempt.
            attemptsLeft = targetRooms.Count;

            if (targetRooms != null && targetRooms.Any())
            {
                // The inner loop pops the next room only after attemptsLeft has dropped to the
                // stack size, meaning the previous attempt's failure has been counted. Example
                // with 3 rooms: pop (2 left, attemptsLeft 3), a failure makes attemptsLeft 2, pop
                // again (1 left), and so on until the last room has been tried or a join has
                // succeeded.
                while (targetRooms.Any() && !PhotonNetwork.inRoom)
                {
                    while (attemptsLeft == targetRooms.Count && targetRooms.Any())
                    {
                        // Before each attempt, rejoins the lobby every DELAY seconds until Photon
                        // reports being inside it.
                        while (!PhotonNetwork.insideLobby)
                        {
                            JoinLobby();
                            yield return new WaitForSeconds(DELAY);
                        }

                        JoinRoomCommand joinRoom = new JoinRoomCommand();
                        joinRoom.OnFailed = OnPhotonJoinRoomFailed;
                        targetRoom = targetRooms.Pop();
                        // Each attempt passes an empty name together with the popped record's
                        // rating bounds.
                        roomData = new RoomData(string.Empty, targetRoom.MinRating, targetRoom.MaxRating, false);
                        joinRoom.roomData = roomData;
                        joinRoom.Execute();

                        // Gives the join result time to arrive before attemptsLeft is compared
                        // again.
                        yield return new WaitForSeconds(DELAY);
                    }

                    // After a pop, attemptsLeft exceeds the stack size until the failure arrives,
                    // so this outer loop polls once per frame. It continues until the player is in
                    // a room or the next pop is allowed. Once the last room has been popped, the
                    // outer loop ends without waiting further.
                    yield return null;
                }
            }

            // A successful join ends the search. Otherwise, including when no rooms were
            // available, a room is created from RoomsManager.GetRoom with that record's name and
            // rating bounds.
            if (PhotonNetwork.inRoom)
                yield break;

            var command = new CreateRoomCommand();
            targetRoom = RoomsManager.GetRoom();
            roomData = new RoomData(targetRoom.RoomName, targetRoom.MinRating, targetRoom.MaxRating, false);
            command.roomData = roomData;
            command.Execute();
        }
    }
}
