/*
 * Static helpers for game and friend invitations. Game invitations go out as push notifications
 * carrying the current Photon room name. Friend actions run server commands or PlayFab calls, and
 * approving or discarding an invitation prunes the local list and broadcasts FriendsListChanged.
 */
using FurFight.Framework.Data;
using FurFight.Framework.Data.PushNotificationsData;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Managers;
using FurFight.Framework.PushNotifications;
using FurFight.Framework.Server.Commands;
using FurFight.Framework.Server.Helpers;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using FurFight.Framework.Constans;

namespace FurFight.Framework.Helpers
{
	public sealed class InvitationsHelper {
		
		public static System.Action waitForCharacterSelect;
		public static System.Action waitForRoomCreate = null;

		public static void SendInviteToPlay(string receiverId){
			// Without a joined room there is no room name to send, so the call does nothing.
			if (PhotonNetwork.room == null) {
				return;
			}
			SendInviteToPlayOnly (receiverId);
		}

		public static void SendInviteToPlay(IEnumerable<string> receiverIds){
			// Only stores the sending step; it reads PhotonNetwork.room.name and enumerates
			// receiverIds when invoked, so the room created below must exist by then.
			waitForRoomCreate = () => {
				foreach(var id in receiverIds){
					var data = new PlayInvitationData(DataHelper.GlobalData.PlayFabId,
						DataHelper.GlobalData.UserName,id,PhotonNetwork.room.name);

					PushNotificationsWorker.Instance.InviteToPlay(data);
				}
			};
			waitForCharacterSelect = () => {};
			var command = new CreateRoomCommand ();
			var roomData = RoomsManager.GetRoom ();
			// The friends room reuses the current room's name plus a label and keeps its rating
			// bounds.
			var roomName = roomData.RoomName + GameConstants.FRIENDS_ROOM_LABEL;
			command.roomData = new RoomData (roomName, roomData.MinRating, roomData.MaxRating, true);
			command.Execute ();
		}

		/// <summary>
		/// No room check here, so the caller must already be in a room.
		/// </summary>
		public static void SendInviteToPlayOnly(string receiverId){
			var data = new PlayInvitationData(DataHelper.GlobalData.PlayFabId,
				DataHelper.GlobalData.UserName,receiverId, PhotonNetwork.room.name);
			
			PushNotificationsWorker.Instance.InviteToPlay(data);
		}
				
		public static void InviteFriend(string friendPlayFabId){
			var command = new AddFriendCommand ();
			command.FriendPlayFabId = friendPlayFabId;

			command.Execute ();
		}

		public static void RemoveFriend(string friendPlayFabId){
			var command = new RemoveFriendCommand ();
			command.FriendPlayFabId = friendPlayFabId;

			command.Execute ();
		}

		public static void ApproveFrienddInvitation(string friendId){
			var request = new AddFriendRequest (){ FriendPlayFabId = friendId};
			// The invitation is removed and listeners notified only after PlayFab reports success;
			// no error callback is passed.
			PlayFabClientAPI.AddFriend (request, result => {
				UpdateInvitations(friendId);
				EventHolder.Dispatcher.Broadcast(GlobalEvents.FriendsListChanged);
			}, null, null);
		}
		
		public static void DiscardFrienddInvitation(string friendId){
			UpdateInvitations(friendId);

			EventHolder.Dispatcher.Broadcast(GlobalEvents.FriendsListChanged);
		}

		/// <summary>
		/// Rebuilds the invitation array without the matching entry and sends it to the server;
		/// with no match, nothing is changed or sent.
		/// </summary>
		static void UpdateInvitations(string friendId){
			var invitations = DataHelper.GlobalData.FriendsInvitaionData;
			if (invitations != null && invitations.FriendsInvitaions.Any ()) {
				var invitation = invitations.FriendsInvitaions.FirstOrDefault(f => f.FriendId == friendId);
				if (invitation != null) {
					var list = DataHelper.GlobalData.FriendsInvitaionData.FriendsInvitaions.ToList ();
					list.Remove (invitation);
					DataHelper.GlobalData.FriendsInvitaionData.FriendsInvitaions = list.ToArray ();
					new UpdateFriendsInvitationsCommand ().Execute ();
				}
			}
		}	
	}
}
