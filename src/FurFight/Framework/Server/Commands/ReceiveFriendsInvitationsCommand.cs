/*
 * Fetches this player's PlayFab user data and stores the friend invitations entry in the global
 * data. It then reports through OnComplete whether any invitation exists.
 */
using PlayFab;
using PlayFab.ClientModels;
using FurFight.Framework.EventSystem;
using FurFight.Data;
using FurFight.Framework.Data;
using FurFight.Framework.Data.PushNotificationsData;
using System.Linq;

using UnityEngine;

using FurFight.Framework.Managers;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Services;
using FurFight.Framework.Constans;

namespace FurFight.Framework.Server.Commands
{
	public sealed class ReceiveFriendsInvitationsCommand : BaseServerCommand<bool, string>
	{
		public ReceiveFriendsInvitationsCommand () {

		}

		public override void Execute () {
			GetUserDataRequest request = new GetUserDataRequest();
			request.PlayFabId = DataHelper.GlobalData.PlayFabId;
			// A null key list asks PlayFab for every key of the user data.
			request.Keys = null;

			PlayFabClientAPI.GetUserData(request, result => {
				Debug.Log("Got user data:");
				if ((result.Data == null) || (result.Data.Count == 0)) {
					Debug.Log("No user data available");
				} else {
					foreach (var item in result.Data) {
						if (item.Key == GameConstants.FRIENDS_INVITATIONS_KEY) {
							FriendsInvitaionsData invitationsData = (FriendsInvitaionsData)JsonSerializer.Deserialize(typeof(FriendsInvitaionsData), item.Value.Value);
							DataHelper.GlobalData.FriendsInvitaionData = invitationsData;
							// The loop stops at the invitations key. If that key is absent, the
							// global invitation data keeps whatever value it had before.
							break;
						} else {
							Debug.Log(item.Key + " = " + item.Value.Value);
						}
					}

					// Passes true only for a non-empty list. OnComplete is not called when the
					// reply has no data or the request fails.
					OnComplete(DataHelper.GlobalData.FriendsInvitaionData != null && DataHelper.GlobalData.FriendsInvitaionData.FriendsInvitaions != null && DataHelper.GlobalData.FriendsInvitaionData.FriendsInvitaions.Any());
				}
			}, error => {
				Debug.Log("Got error retrieving user data:");
				Debug.Log(error.ErrorMessage);
			});
		}
	}
}
