/*
 * A popup that switches between global, local and friends leaderboards. Selecting a tab deselects
 * the others, hides every category list and shows the loading indicator. It then listens only to
 * the chosen leaderboard and calls its Load. When that leaderboard reports Loaded, the entries go
 * to the category viewer at the same position as its type among the dictionary keys, and the
 * loading indicator is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.Helpers;
using FurFight.Framework.Leaderboard;
using FurFight.Framework.Leaderboard.Leaderboards;
using PlayFab.ClientModels;
using UnityEngine;

namespace FurFight.GUI.Viewers
{
	public sealed class LeaderboardViewer : BaseViewer
	{
		[SerializeField]
		private List<LeaderboardCategoryViewer> leaderboardsViewers = new List<LeaderboardCategoryViewer>();
		[SerializeField]
		private List<LeaderboardToggleViewer> leaderboardsButtons = new List<LeaderboardToggleViewer>();
		[SerializeField]
		private Transform content = null;
		[SerializeField]
		private LoadingViewer loadingViewer;

		/// <summary>
		/// The order these keys enumerate in must match the order of leaderboardsViewers, because
		/// OnLoaded picks a viewer by key position.
		/// </summary>
		private Dictionary<LeaderboardTypes, ILeaderboard> leaderboards = new Dictionary<LeaderboardTypes, ILeaderboard>()
		{
			{ LeaderboardTypes.Global, new GlobalLeaderboard() },
			{ LeaderboardTypes.Local, new LocalLeaderboard() },
			{ LeaderboardTypes.Friends, new FriendsLeaderboard() }
		};

		public override void Show()
		{
			base.Show();

			leaderboardsButtons.ForEach(b => 
			{ 
				// Removing before adding keeps repeated Show calls from attaching the handler more
				// than once.
				b.Selected -= OnLeaderboardButtonClicked;
				b.Selected += OnLeaderboardButtonClicked;
			});

			// Switching the first tab on makes it the default selection each time the popup opens;
			// this needs at least one tab in the list.
			leaderboardsButtons.FirstOrDefault().GetComponent<UnityEngine.UI.Toggle>().isOn = true;

			SoundHelper.PlayOneShot("event:/menu/popupopen");
		}

		public override void Hide()
		{
			leaderboardsButtons.ForEach(b => { b.GetComponent<UnityEngine.UI.Toggle>().isOn = false; });

			leaderboardsViewers.ForEach(v => { v.Hide(); });

			base.Hide();
			SoundHelper.PlayOneShot("event:/menu/popupclose");
		}

		private void OnLeaderboardButtonClicked(LeaderboardTypes selectedLeaderboard)
		{
			leaderboardsButtons.Where(t => t.LeaderboardType != selectedLeaderboard).ToList().ForEach(t => { t.Deselect(); });
			leaderboardsViewers.ForEach(v => { v.Hide(); });

			loadingViewer.Show();
			
			// Detaching from every leaderboard first means a late result from an earlier tab is no
			// longer delivered here.
			leaderboards.Values.ToList().ForEach(leaderboard => 
			{
				leaderboard.Error				-= OnError;
				leaderboard.Loaded				-= OnLoaded;
			});

			leaderboards[selectedLeaderboard].Error += OnError;
			leaderboards[selectedLeaderboard].Loaded += OnLoaded;

			leaderboards[selectedLeaderboard].Load();
		}

		private void OnLoaded(LeaderboardTypes leaderboard, IEnumerable<PlayerLeaderboardEntry> content)
		{
			// Example: a Friends result gets key index 2 and is shown by the third category
			// viewer.
			int leaderboardIndex = leaderboards.Keys.ToList().IndexOf(leaderboard);

			leaderboardsViewers[leaderboardIndex].Show(content);
			loadingViewer.Hide();
		}

		private void OnError(string errorMessage)
		{
			// Errors are only logged; the loading indicator is not hidden here.
			Debug.LogError(errorMessage);
		}
	}
}
