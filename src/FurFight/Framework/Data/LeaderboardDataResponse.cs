/*
 * Serializable response with an array of PlayFab leaderboard entries and an error string.
 */
using System;
using PlayFab.ClientModels;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class LeaderboardDataResponse
    {
        public PlayerLeaderboardEntry[] Result { get; set; }

        public string Error { get; set; }
    }
}
