/*
 * Builds the end-of-round podium screen. Start orders the round's players by score from highest to
 * lowest and drops those with team -1. It then places their characters on the podium, pays and
 * logs a coin reward for the local player's rank, and fills the score list. The close buttons
 * store a menu start state in GameData, which MenuGUI reads when the main menu opens, then load
 * that scene.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using FurFight.Framework.Data; //PlayerObject
using FurFight.Framework.Constans; //GameConstants
using FurFight.Framework.Server.Helpers; //DataHelper
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Helpers;

using FurFight.Framework.Services;

using FurFight.Framework.Analytic;


using FurFight.GUI.Viewers;

namespace FurFight.GUI
{
	/// <summary>
	/// Podium GUI.
	/// </summary>
	public class PodiumGUI : MonoBehaviour {
		
		
		//all players	
		public Text 	_1st;
		public Text 	_2nd;
		public Text 	_3rd;
		public Text 	_4th;
		
		
		public Text 	_1st_name;
		public Text 	_2nd_name;
		public Text 	_3rd_name;
		public Text 	_4th_name;
		
		
		//player only
		public Text[] 	playerScores;
		public Text[] 	PlayerNames;
		

		public RectTransform		_coinsCurrency;

		[SerializeField]
		private CoinsEmitter coinsEmitter;

		[SerializeField]
		private CheaterReportViewer cheaterReportViewer;
		
		/// <summary>
		/// Sets the initial variables.
		/// </summary>
		private void Start () 
		{
			// Sorting ascending with sortByScores and then reversing gives highest first: scores
			// 5, 12, 8 become 5, 8, 12 and then 12, 8, 5.
			List<PlayerObject> sorted = DataHelper.GlobalData.PlayersScore.ToList<PlayerObject>();
			sorted.Sort(new sortByScores());
			sorted.Reverse();
			
			List<PlayerObject> sortedPlayers = new List<PlayerObject>();
			
			foreach (PlayerObject player in sorted) 
			{
				// Players with team -1 are left out of both the podium and the score list.
				if (player.team != -1)
				{
					sortedPlayers.Add(player);
				}
			}
			
			Podium.instance.CreatePodiumPlayers(sortedPlayers);

            // Rank 0 to 3 pays 40, 25, 15 or 10 coins, emitted from that place's label toward the
            // coins counter and logged to analytics. Any other rank pays nothing.
            switch (DataHelper.GlobalData.PlayerRank) {
			case 0:
                        coinsEmitter.StartEmitCoins(_1st.rectTransform.position, _coinsCurrency.localPosition, 40, 40, true);
				AnalyticsSender.LogEvent("GoldReward", "Round", 40);
				break;
			case 1:
                        coinsEmitter.StartEmitCoins(_2nd.rectTransform.position, _coinsCurrency.localPosition, 25, 25, true);
				AnalyticsSender.LogEvent("GoldReward", "Round", 25);
				break;
			case 2:
                        coinsEmitter.StartEmitCoins(_3rd.rectTransform.position, _coinsCurrency.localPosition, 15, 15, true);
				AnalyticsSender.LogEvent("GoldReward", "Round", 15);
				break;
			case 3:
                        coinsEmitter.StartEmitCoins(_4th.rectTransform.position, _coinsCurrency.localPosition, 10, 10, true);
				AnalyticsSender.LogEvent("GoldReward", "Round", 10);
				break;
			}
			
			UpdateScoreScreen(sortedPlayers);
		}
		
		public void UpdateScoreScreen(List<PlayerObject> players)
		{
			// Writes the i-th player into the i-th entry of playerScores and PlayerNames, so the
			// list must be no longer than either array.
			int i = 0;
			foreach (PlayerObject player in players)
			{
				playerScores [i].text = player.score.ToString();
				PlayerNames [i].text = player.name.ToString();
				PlayerNames [i].color = SelectColor(player.team);
				++i;
			}
		}
		
		public Color SelectColor(int teamId)
		{
			// teamId must be a valid index into TEAM_COLORS.
			return GameConstants.TEAM_COLORS[teamId];
		}
		
		public void Close()
		{
			GameData.menuStartState = GameData.MenuStartState.None;
			ScenesLoader.LoadScene(GameScenes.MainMenu,false);
		}
		
		public void CloseAndGoToChests()
		{
			GameData.menuStartState = GameData.MenuStartState.Chests;
			ScenesLoader.LoadScene(GameScenes.MainMenu,false);
		}

        public void CloseAndGoToCollection() {
            GameData.menuStartState = GameData.MenuStartState.Collection;
            ScenesLoader.LoadScene(GameScenes.MainMenu, false);
        }
		
		public void CloseAndGoToPlayMenu()
		{
			// Leaves menuStartState as it is, unlike the other close methods.
			ScenesLoader.LoadScene(GameScenes.MainMenu,false);
		}

		public void OnReportCheatersButtonClicked ()
		{
			cheaterReportViewer.Show (Container.Get<RoundUsersDataHolder> ().RoundUsers);
		}
		
		/// <summary>
		/// Custom comparer
		/// </summary>
		public class sortByScores : IComparer<PlayerObject>
		{
			int IComparer<PlayerObject>.Compare (PlayerObject _objA, PlayerObject _objB)
			{
                // Orders by score ascending. Equal scores compare as 0, and their final order is
                // not fixed because List.Sort is not stable.
                return _objA.score.CompareTo(_objB.score);
			}
		}
	}
}
