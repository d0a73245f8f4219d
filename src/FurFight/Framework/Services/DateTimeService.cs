/*
 * Estimates server time from a single call to the getServerTime cloud script made at construction.
 * It keeps the difference in seconds between server UTC time and local UTC time. Later calls add
 * that offset to the local clock. Until the reply arrives, or after an error, the offset stays 0
 * and local UTC time is returned.
 */
using System;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace FurFight.Framework.Services
{
    public sealed class DateTimeService : IService
    {
        private long timeOffset;
        private readonly string CLOUD_FUNCTION_NAME = "getServerTime";

        public DateTimeService()
        {
            ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
            request.FunctionName = CLOUD_FUNCTION_NAME;

            PlayFabClientAPI.ExecuteCloudScript(request,
                response =>
                {
                    DateTime serverDateTime = DateTime.Parse(response.FunctionResult.ToString());
                    // Subtracts the local second count from the server's, e.g. a server at
                    // 12:00:30 and a local clock at 12:00:00 give an offset of 30.
                    timeOffset = Utilities.TotalSeconds(serverDateTime) - Utilities.TotalSeconds(DateTime.UtcNow);
                }
                ,
                error =>
                {
                    Debug.LogError(error.ErrorMessage);
                }
            );
        }

        Type IService.ServiceType
        {
            get
            {
                return typeof(DateTimeService);
            }
        }

        public DateTime ServerDateTime()
        {
            return DateTime.UtcNow.AddSeconds(timeOffset);
        }

        public DateTime ServerToday()
        {
            DateTime time = DateTime.UtcNow.AddSeconds(timeOffset);
            // Returns midnight of the server's current date, e.g. 23:10 server time gives 00:00 of
            // the same day, with Kind left unspecified.
            return new DateTime(time.Year, time.Month, time.Day, 0, 0, 0);
        }
    }
}
