/*
 * Leaderboard contract: Load reports either through Error with a string or through Loaded with the
 * leaderboard type and its PlayFab entries.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace FurFight.Framework.Leaderboard.Leaderboards
{
    public interface ILeaderboard
    {
        event Action<string> Error;
        event Action<LeaderboardTypes, IEnumerable<PlayerLeaderboardEntry>> Loaded;

        void Load();
    }
}
