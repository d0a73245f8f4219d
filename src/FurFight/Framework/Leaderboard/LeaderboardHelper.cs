/*
 * Wraps PlayFab client calls for one statistic used as a leaderboard: posting a player's value,
 * and reading the global, around-player, friends and cloud-script local boards. Every read passes
 * only entries with a non-empty DisplayName to onSuccess. Every failure passes only the PlayFab
 * error message to onError. The filter is a deferred LINQ query, so it runs again each time the
 * result is enumerated. Neither callback is null-checked, so callers must supply both.
 */
using System.Collections.Generic;
using System.Linq;
using FurFight.Data;
using FurFight.Framework.Data;
using PlayFab;
using PlayFab.ClientModels;

namespace FurFight.Framework.Leaderboard
{
    public sealed class LeaderboardHelper
    {
        /// <summary>
        /// Name of the server-side cloud script function that LoadLocalLeaderboard calls; it must
        /// exist on the PlayFab title.
        /// </summary>
        private static readonly string CLOUD_SCRIPT_FUNCTION = "loadLocalLeaderboard";
    
        /// <summary>
        /// Sends one statistic update keyed by leaderboardId, with rating as the new value.
        /// onSuccess receives no data from the response.
        /// </summary>
        public static void PostProgress(string leaderboardId, int rating, System.Action onSuccess, System.Action<string> onError)
        {
            Dictionary<string, int> dict = new Dictionary<string, int> { { leaderboardId, rating } };
            UpdateUserStatisticsRequest req = new UpdateUserStatisticsRequest { UserStatistics = dict };
        
            PlayFabClientAPI.UpdateUserStatistics(req, 
                response => onSuccess(), 
                error => onError(error.ErrorMessage)
            );
        }

        /// <summary>
        /// Load Whole Leaderboard
        /// </summary>
        public static void LoadLeaderboard(string leaderboardId, int startPosition, System.Action<IEnumerable<PlayerLeaderboardEntry>> onSuccess, System.Action<string> onError, int maxResultCount = 100)
        {
            GetLeaderboardRequest req = new GetLeaderboardRequest
            {
                StatisticName = leaderboardId,
                StartPosition = startPosition,
                MaxResultsCount = maxResultCount
            };
        
            // Entries without a DisplayName are dropped, so a page requested with maxResultCount
            // 100 can return fewer than 100 entries.
            PlayFabClientAPI.GetLeaderboard(req, response => 
                    onSuccess(response.Leaderboard.Where(u => !string.IsNullOrEmpty(u.DisplayName))),
                error => onError(error.ErrorMessage)
            );
        }
    
        /// <summary>
        /// Loads users Leaderboards and Neightbours Leaderboard From global
        /// </summary>
        public static void LoadLeaderboard(string playfabId, string leaderboardId, System.Action<IEnumerable<PlayerLeaderboardEntry>> onSuccess, System.Action<string> onError, int maxResultCount = 100)
        {
            // The request is centred on playfabId instead of a start position. No StartPosition is
            // sent, so PlayFab picks the window around that player.
            GetLeaderboardAroundPlayerRequest req = new GetLeaderboardAroundPlayerRequest
            {
                PlayFabId = playfabId,
                StatisticName = leaderboardId,
                MaxResultsCount = maxResultCount
            };
        
            PlayFabClientAPI.GetLeaderboardAroundPlayer(req, response =>  
                    onSuccess(response.Leaderboard.Where(u => !string.IsNullOrEmpty(u.DisplayName))),
                error => onError(error.ErrorMessage)
            );
        }

        /// <summary>
        /// Load Friends Leaderboard
        /// </summary>
        public static void LoadFriendsLeaderboard(string leaderboardId, int startPosition, System.Action<IEnumerable<PlayerLeaderboardEntry>> onSuccess, System.Action<string> onError, int maxResultCount = 100)
        {
            GetFriendLeaderboardRequest req = new GetFriendLeaderboardRequest
            {
                StatisticName = leaderboardId,
                StartPosition = startPosition,
                MaxResultsCount = maxResultCount
            };
        
            PlayFabClientAPI.GetFriendLeaderboard(req, response => 
                    onSuccess(response.Leaderboard.Where(u => !string.IsNullOrEmpty(u.DisplayName))),
                error => onError(error.ErrorMessage)
            );
        }
    
        /// <summary>
        /// Loads users Friends Leaderboards and Neightbours Leaderboard From Friends
        /// </summary>
        public static void LoadFriendsLeaderboard(string playfabId, string leaderboardId, System.Action<IEnumerable<PlayerLeaderboardEntry>> onSuccess, System.Action<string> onError, int maxResultCount = 999)
        {
            // The default maxResultCount here is 999, not the 100 used by the other reads.
            GetFriendLeaderboardAroundPlayerRequest req = new GetFriendLeaderboardAroundPlayerRequest
            {
                PlayFabId = playfabId,
                StatisticName = leaderboardId,
                MaxResultsCount = maxResultCount
            };
        
            PlayFabClientAPI.GetFriendLeaderboardAroundPlayer(req, 
                response => onSuccess(response.Leaderboard.Where(u => !string.IsNullOrEmpty(u.DisplayName))),
                error => onError(error.ErrorMessage)
            );
        }

        public static void LoadLocalLeaderboard(string leaderboardId, int startPosition, System.Action<IEnumerable<PlayerLeaderboardEntry>> onSuccess, System.Action<string> onError, int maxResultCount = 100)
        {
            // The parameters reach the cloud script as an anonymous object, so its property names
            // LeaderboardId, StartPosition and MaxResults are the names the script reads.
            ExecuteCloudScriptRequest req = new ExecuteCloudScriptRequest
            {
                FunctionName = CLOUD_SCRIPT_FUNCTION,
                FunctionParameter = new
                {
                    LeaderboardId = leaderboardId,
                    StartPosition = startPosition,
                    MaxResults = maxResultCount
                }
            };
            
            PlayFabClientAPI.ExecuteCloudScript(req, response =>
            {
                // FunctionResult is turned into a string and deserialized as
                // LeaderboardDataResponse, and its Result list is filtered like the other boards.
                // A null FunctionResult or a failed cast throws inside the success callback
                // instead of reaching onError.
                LeaderboardDataResponse res = JsonSerializer.Deserialize(typeof(LeaderboardDataResponse), response.FunctionResult.ToString()) as LeaderboardDataResponse;
                onSuccess(res.Result.Where(u => !string.IsNullOrEmpty(u.DisplayName)));
            }, 
                error => onError(error.ErrorMessage)
            );
        }
    }
}
