/*
 * Reads the current player's PlayFab user data, takes the matches counter entry, stores its parsed
 * value in the shared global data and sends a funnel analytics event when the count equals one of
 * a fixed set of milestones. The request depends on DataHelper.GlobalData.PlayFabId being set
 * before Execute runs. Results arrive in the success callback, and a failed request only logs the
 * error message.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using FurFight.Framework.Analytic;
using FurFight.Framework.Constans;
using FurFight.Framework.Server.Helpers;

namespace FurFight.Framework.Server.Commands
{
    public sealed class ReceiveMatchCountCommand : BaseServerCommand<string, string>
    {
        public override void Execute() 
        {
            // With Keys null the request returns every key of the user, so the loop below scans
            // them all for the counter key.
            var request = new GetUserDataRequest()
            {
                PlayFabId = DataHelper.GlobalData.PlayFabId,
                Keys = null
            };
            // PlayFab client calls complete asynchronously, so Execute returns before either
            // callback runs and MatchesCounter is not yet updated at that point.
            PlayFabClientAPI.GetUserData(request, result => {
                if (result.Data == null || result.Data.Count == 0)
                    Debug.Log("No user data available");
                else
                    foreach (var item in result.Data)
                    {
                        if (item.Key == GameConstants.MATCHES_COUNTER_KEY)
                        {
                            int matchesCount;
                            // A missing or non-numeric value leaves matchesCount at 0, so it is stored
                            // as 0 and reported as the Played0 funnel step.
                            int.TryParse(item.Value.Value, out matchesCount);

                            DataHelper.GlobalData.MatchesCounter = matchesCount;
                            // Only counts 0, 1, 3, 5, 10, 20 and 40 log an event; a count of 2 or
                            // 41 updates MatchesCounter but sends nothing.
                            switch (matchesCount)
                            {
                                case 0:
                                    AnalyticsSender.LogEvent("FunnelPlayed0", "Played0", 0);
                                    break;
                                case 1:
                                    AnalyticsSender.LogEvent("FunnelPlayed1", "Played1", 1);
                                    break;
                                case 3:
                                    AnalyticsSender.LogEvent("FunnelPlayed3", "Played3", 3);
                                    break;
                                case 5:
                                    AnalyticsSender.LogEvent("FunnelPlayed5", "Played5", 5);
                                    break;
                                case 10:
                                    AnalyticsSender.LogEvent("FunnelPlayed10", "Played10", 10);
                                    break;
                                case 20:
                                    AnalyticsSender.LogEvent("FunnelPlayed20", "Played20", 20);
                                    break;
                                case 40:
                                    AnalyticsSender.LogEvent("FunnelPlayed40", "Played40", 40);
                                    break;
                            }

                            Debug.Log("ReceiveMatchCount command successful: " + item.Key + " = " + item.Value.Value);
                        }
                    }

            }, (error) => {
                // On failure MatchesCounter keeps whatever value it held before.
                Debug.LogError(error.ErrorMessage);
            }, null);
        }
    }
}
