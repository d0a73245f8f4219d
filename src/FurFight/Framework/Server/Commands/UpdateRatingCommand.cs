/*
 * Stores the global rating as text under the rating key in PlayFab user data. ReceiveRatingCommand
 * calls it to save the start rating when no positive rating was found. The outcome is only logged.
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
    public sealed class UpdateRatingCommand : BaseServerCommand<string, string>
    {
        public UpdateRatingCommand() : base() { }

        public override void Execute()
        {
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    { GameConstants.RATING_KEY, DataHelper.GlobalData.Rating.ToString() }
                }
            };

            PlayFabClientAPI.UpdateUserData(request,
                result => {
                    Debug.Log("UpdateRating command successful");
                },
                error => {
                    Debug.Log("UpdateRating command error: " + error.ErrorDetails);
                }
            );
        }
    }
}
