/*
 * Detects the player's country code, stores it in global data, and then writes it to PlayFab user
 * data under the location key. The error callback only logs the failure.
 */
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Localization;
using FurFight.Framework.Server.Helpers;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;
using FurFight.Framework.Managers;

namespace FurFight.Framework.Server.Commands
{
    public sealed class UpdateUserLocationCommand : BaseServerCommand<string, string>
    {
        public UpdateUserLocationCommand() : base() { }

        public override void Execute()
        {
            // Global data is set before the request is sent, so it keeps the new code even if the
            // server write fails.
            DataHelper.GlobalData.CountryCode = LocationDetector.CountryCode();
            var request = new UpdateUserDataRequest
            {
                Data = new Dictionary<string, string>
                {
                    { GameConstants.LOCATION_KEY, DataHelper.GlobalData.CountryCode }
                }
            };

            PlayFabClientAPI.UpdateUserData(request,
                result => {
                    Debug.Log("UpdateUserLocation command successful");
                },
                error => {
                    Debug.LogError("UpdateUserLocation command error: " + error.ErrorDetails);
                }
            );
        }
    }
}
