/*
 * Serializes the global play-invitation data to JSON and stores it in the player's PlayFab user
 * data under the play-invitation key. ReceivePlayInvitationCommand reads this same key back and
 * deserializes it into the same type. The outcome is only logged, OnComplete is not called, and
 * other keys are left unchanged.
 */
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Data.PushNotificationsData;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;
using FurFight.Framework.Managers;

namespace FurFight.Framework.Server.Commands
{
    public sealed class UpdatePlayInvitationCommand : BaseServerCommand<string, string>
    {
        public UpdatePlayInvitationCommand() : base() { }

        public override void Execute()
        {
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    {
                        GameConstants.PLAY_INVITATION_KEY,
                        JsonSerializer.Serialize(typeof(PlayInvitationData), DataHelper.GlobalData.PlayInvitationData)
                    }
                }
            };

            PlayFabClientAPI.UpdateUserData(request,
                result => {
                    Debug.Log("Successfully updated user data");
                },
                error => {
                    Debug.Log("Got error setting user data Ancestor to Arthur");
                    Debug.Log(error.ErrorDetails);
                }
            );
        }
    }
}
