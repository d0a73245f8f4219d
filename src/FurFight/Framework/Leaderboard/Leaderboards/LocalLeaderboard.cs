/*
 * Gives the cloud-script local board for GameConstants.LEADERBOARD_ID from offset 0. It fetches
 * only while the cache is null or empty; otherwise it replays the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Constans;
using PlayFab.ClientModels;

namespace FurFight.Framework.Leaderboard.Leaderboards
{
	public sealed class LocalLeaderboard : ILeaderboard
	{
		private IEnumerable<PlayerLeaderboardEntry> cache;

		public event Action<LeaderboardTypes, IEnumerable<PlayerLeaderboardEntry>> Loaded = (a, b) => { };
		public event Action<string> Error = (a) => { };

		void ILeaderboard.Load()
		{
			if (cache == null || !cache.Any())
			{
				LeaderboardHelper.LoadLocalLeaderboard(GameConstants.LEADERBOARD_ID, 0, result =>
				{
					// An empty result is cached but still counts as not loaded, so the next Load
					// fetches again.
					cache = result;
					Loaded(LeaderboardTypes.Local, cache);
				}, Error);
			}
			else
			{
				Loaded(LeaderboardTypes.Local, cache);
			}
		}
	}
}
