/*
 * Gives the friends board for GameConstants.LEADERBOARD_ID from offset 0. It fetches through
 * LeaderboardHelper only while the cache is null or empty; otherwise it replays the cached entries
 * through Loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Constans;
using PlayFab.ClientModels;

namespace FurFight.Framework.Leaderboard.Leaderboards
{
	public sealed class FriendsLeaderboard : ILeaderboard
	{
		private IEnumerable<PlayerLeaderboardEntry> cache;

		/// <summary>
		/// The no-op defaults let these events be raised with no subscribers.
		/// </summary>
		public event Action<LeaderboardTypes, IEnumerable<PlayerLeaderboardEntry>> Loaded = (a, b) => { };
		public event Action<string> Error = (a) => { };

		void ILeaderboard.Load()
		{
			if (cache == null || !cache.Any())
			{
				LeaderboardHelper.LoadFriendsLeaderboard(GameConstants.LEADERBOARD_ID, 0, result =>
				{
					cache = result;
					Loaded(LeaderboardTypes.Friends, cache);
				}, Error);
			}
			else
			{
				Loaded(LeaderboardTypes.Friends, cache);
			}
		}
	}
}
