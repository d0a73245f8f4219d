/*
 * Stores the global match counter as text in the player's PlayFab user data under the
 * matches-counter key. Other keys are left unchanged. The outcome is only logged, and OnComplete
 * is not called.
 */
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Server.Helpers;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;
using FurFight.Framework.Managers;

namespace FurFight.Framework.Server.Commands
{
    public sealed class UpdateMatchesCountCommand : BaseServerCommand<string, string>
    {
        public UpdateMatchesCountCommand() : base() { }

        public override void Execute()
        {
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    { GameConstants.MATCHES_COUNTER_KEY, DataHelper.GlobalData.MatchesCounter.ToString() }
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
