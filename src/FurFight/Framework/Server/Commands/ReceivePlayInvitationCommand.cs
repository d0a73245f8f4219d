/*
 * Fetches all of the current player's PlayFab user data and deserializes the play-invitation entry
 * into global data. It then completes with whether global data now holds an invitation. The
 * request uses the PlayFab id already stored in global data, so login must have set it first. When
 * the data is empty, or when the request fails, OnComplete is never called, and callers waiting on
 * it get no answer.
 */
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Data.PushNotificationsData;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using FurFight.Framework.Managers;

namespace FurFight.Framework.Server.Commands
{
    public sealed class ReceivePlayInvitationCommand : BaseServerCommand<bool, string>
    {
        public ReceivePlayInvitationCommand() : base() { }

        public override void Execute()
        {
            GetUserDataRequest request = new GetUserDataRequest
            {
                PlayFabId = DataHelper.GlobalData.PlayFabId,
                Keys = null
            };

            // Keys set to null asks PlayFab for every key of the player, so the loop below must
            // pick out the invitation entry itself.
            PlayFabClientAPI.GetUserData(request,
                result =>
                {
                    if (result.Data == null || result.Data.Count == 0)
                    {
                        Debug.Log("No user data available");
                    }
                    else
                    {
                        foreach (var item in result.Data)
                        {
                            if (item.Key == GameConstants.PLAY_INVITATION_KEY)
                            {
                                PlayInvitationData invitationData = (PlayInvitationData)JsonSerializer.Deserialize(typeof(PlayInvitationData), item.Value.Value);
                                DataHelper.GlobalData.PlayInvitationData = invitationData;
                            }
                            Debug.Log(item.Key + " = " + item.Value.Value);
                        }

                        // The answer checks the global value rather than this response, so an
                        // invitation stored by an earlier call still gives true when this response
                        // lacks the key.
                        OnComplete(DataHelper.GlobalData.PlayInvitationData != null);
                    }
                },
                error =>
                {
                    Debug.LogError(error.ErrorMessage);
                }
            );
        }
    }
}
