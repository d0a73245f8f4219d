/*
 * Adds a friend on PlayFab and, in the same call, sends a friend invitation through
 * PushNotificationsWorker. A successful add refreshes the friends list; an error is only logged,
 * and neither OnComplete nor OnFailed is called.
 */
using PlayFab;
using PlayFab.ClientModels;

using FurFight.Framework.Server.Helpers;

using UnityEngine;
using FurFight.Framework.Services;
using FurFight.Framework.Data;
using FurFight.Framework.Data.PushNotificationsData;

using FurFight.Framework.PushNotifications;
using FurFight.Framework.Managers;

namespace FurFight.Framework.Server.Commands
{
	public sealed class AddFriendCommand : BaseServerCommand <string, string>
	{
		public string FriendPlayFabId { get; set; }

		public AddFriendCommand () {

		}

		public override void Execute () {
			AddFriendRequest request = new AddFriendRequest();
			request.FriendTitleDisplayName = FriendPlayFabId;
			PlayFabClientAPI.AddFriend(request, OnAddFriendReply, OnAddFriendError);

			// The invitation is sent without waiting for the add reply, so it goes out even if the
			// add later fails.
			FriendInvitationData data = new FriendInvitationData(FriendPlayFabId, DataHelper.GlobalData.UserName);
			PushNotificationsWorker.Instance.InviteFriend(data);
		}

		private void OnAddFriendReply (AddFriendResult result) { 
			PlayFabManager playFabManager = Container.Get<PlayFabManager>();
			playFabManager.FriendsList();
		}

		private void OnAddFriendError (PlayFabError error) {
			Debug.LogError ("Friend command error: " + error.ErrorMessage);
		}
	}
}
