/*
 * Loads the player's rating from PlayFab user data into global data. If the result is not a
 * positive number, it stores the starting rating and writes that back with UpdateRatingCommand.
 * OnComplete is never called, and request errors are only logged. The request uses the PlayFab id
 * from global data.
 */
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Server.Helpers;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using FurFight.Framework.Managers;
using System;

namespace FurFight.Framework.Server.Commands
{
    public sealed class ReceiveRatingCommand : BaseServerCommand<string, string>
    {
        public ReceiveRatingCommand() : base() { }

        public override void Execute()
        {
            GetUserDataRequest request = new GetUserDataRequest
            {
                PlayFabId = DataHelper.GlobalData.PlayFabId,
                Keys = null
            };
            PlayFabClientAPI.GetUserData(request,
                result =>
                {
                    if (result.Data == null 
                        || result.Data.Count == 0)
                    {
                        Debug.LogError("ReceiveRating command missing data");
                    }
                    else
                    {
                        foreach (var item in result.Data)
                        {
                            if (item.Key == GameConstants.RATING_KEY)
                            {
                                int rating;
                                // TryParse leaves rating at 0 when the text is not an integer,
                                // e.g. "abc" gives 0, and the check below then replaces it with
                                // the start rating.
                                Int32.TryParse(item.Value.Value, out rating);

                                DataHelper.GlobalData.Rating = rating;

                                Debug.Log("ReceiveRatingCommand successful: " + item.Key + " = " + item.Value.Value);
                            }
                        }
                    }

                    // This also runs when the data is empty, so a new player with no stored keys
                    // gets the start rating both locally and on the server.
                    if (DataHelper.GlobalData.Rating <= 0)
                    {
                        DataHelper.GlobalData.Rating = GameConstants.START_RATING;
                        UpdateRatingCommand command = new UpdateRatingCommand();
                        command.Execute();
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
