/*
 * Gives the global board for GameConstants.LEADERBOARD_ID from offset 0. It fetches only while the
 * cache is null or empty; otherwise it raises Loaded with the cached entries at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Constans;
using PlayFab.ClientModels;

namespace FurFight.Framework.Leaderboard.Leaderboards
{
	public sealed class GlobalLeaderboard : ILeaderboard
	{
		private IEnumerable<PlayerLeaderboardEntry> cache;

		public event Action<LeaderboardTypes, IEnumerable<PlayerLeaderboardEntry>> Loaded = (a, b) => { };
		public event Action<string> Error = (a) => { };

		void ILeaderboard.Load()
		{
			if (cache == null || !cache.Any())
			{
				// Error is handed over as its current delegate, so handlers added after this call
				// miss this request's failure.
				LeaderboardHelper.LoadLeaderboard(GameConstants.LEADERBOARD_ID, 0, result =>
			    {
				    cache = result;
				    Loaded(LeaderboardTypes.Global, cache);
			    }, Error);
			}
			else
			{
				Loaded(LeaderboardTypes.Global, cache);
			}
		}
	}
}
