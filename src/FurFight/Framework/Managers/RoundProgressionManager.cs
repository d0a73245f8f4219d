/*
 * Keeps per-round state for the local player and turns round events into quest progress through
 * the QuestsManager held by Container. OnStartGame runs first each round and resets the death
 * counter, the power-up flag, one round-scoped quest and the list of other players.
 * OnPlayerConnected then extends that list. OnEndGame reports rank- and round-based quests and
 * publishes the collected players as a RoundUsersDataHolder.
 */
using System;
using System.Collections.Generic;
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.Services;
using FurFight.Framework.Social;
using UnityEngine;

namespace FurFight.Framework.Managers
{
    public sealed class RoundProgressionManager : IService
    {
        Type IService.ServiceType { get { return typeof(RoundProgressionManager); } }

        /// <summary>
        /// OnEndGame reads this for Quest0006. OnStartGame clears it, and OnPowerupUsed does not
        /// set it, so after the reset only callers of this setter can mark a power-up as used.
        /// </summary>
        public bool UsePowerupInRound { get; set; }

        private int userDeathsCounter = 0;

        private List<NameFlayFabIdPair> usersData = new List<NameFlayFabIdPair>();
        
        public void OnStartGame()
        {
            //round start events to fire
            Container.Get<QuestsManager>().ResetProgress("Quest0016");
            // Quest0016 is reset along with the other round state. Each combat entry naming the
            // local player as player1 advances it, so its progress covers a single round.
            userDeathsCounter = 0;
            UsePowerupInRound = false;
            usersData = new List<NameFlayFabIdPair>();
            // Only players already in the room are captured here; later arrivals come through
            // OnPlayerConnected, and nobody is removed on leaving. The casts expect the name and
            // id custom properties to be strings.
            foreach (var player in PhotonNetwork.otherPlayers)
            {
                var pair = new NameFlayFabIdPair();
                pair.Name = (string) player.customProperties[GameConstants.PLAYER_NAME_KEY];
                pair.PlayFabId = (string) player.customProperties[GameConstants.PLAYER_ID_KEY];
                usersData.Add(pair);
                Debug.LogError((string) player.customProperties[GameConstants.PLAYER_NAME_KEY]);
            }
        }

        public void OnEndGame()
        {
            // Rank values are compared as PlayerObjectStore returns them. Exactly 3 reports
            // Quest0018 and resets Quest0014, 0 reports Quest0004, and anything below 3 reports
            // Quest0014. Quest0014 therefore builds up across rounds that end below rank 3 and
            // restarts only at rank 3, while ranks above 3 leave it as it is.
            if (PlayerObjectStore.GetPlayerRank(PhotonNetwork.player) == 3)
            {
                Container.Get<QuestsManager>().ReportProgress("Quest0018");
                Container.Get<QuestsManager>().ResetProgress("Quest0014");
            }

            if (PlayerObjectStore.GetPlayerRank(PhotonNetwork.player) == 0)
            {
                Container.Get<QuestsManager>().ReportProgress("Quest0004");
                // Quest0006 needs rank 0 with no power-up flagged this round.
                if (!UsePowerupInRound)
                {
                    Container.Get<QuestsManager>().ReportProgress("Quest0006");
                }
            }

            if (PlayerObjectStore.GetPlayerRank(PhotonNetwork.player) < 3)
            {
                Container.Get<QuestsManager>().ReportProgress("Quest0014");
            }

            // userDeathsCounter is reset at each round start, so only this round's deaths count.
            if (userDeathsCounter == 0)
            {
                Container.Get<QuestsManager>().ReportProgress("Quest0011");
            }

            Container.Get<QuestsManager>().ReportProgress("Quest0001");

            // The round's other players are handed on to the podium's cheater report.
            Container.AddOrReplace(new RoundUsersDataHolder(usersData));
        }

        public void OnPlayerConnected(PhotonPlayer[] newPlayers)
        {
            foreach (var player in newPlayers)
            {
                var pair = new NameFlayFabIdPair();
                pair.Name = (string) player.customProperties[GameConstants.PLAYER_NAME_KEY];
                pair.PlayFabId = (string) player.customProperties[GameConstants.PLAYER_ID_KEY];
                usersData.Add(pair);
            }
        }

        public void OnUpdateCombatLog(string player1, string player2, int team1, int team2, short abilityId)
        {
            // The two checks are independent and each needs both name and team to match. An entry
            // naming the local player as player2 on team2 raises userDeathsCounter and Quest0005.
            // One naming it as player1 on team1 advances Quest0002 and Quest0016.
            if (PlayerObjectStore.GetPlayer(PhotonNetwork.player).team == team2 &&
                PlayerObjectStore.GetPlayer(PhotonNetwork.player).name == player2)
            {
                userDeathsCounter++;
                Container.Get<QuestsManager>().ReportProgress("Quest0005");
            }

            if (PlayerObjectStore.GetPlayer(PhotonNetwork.player).team == team1 &&
                PlayerObjectStore.GetPlayer(PhotonNetwork.player).name == player1)
            {
                Container.Get<QuestsManager>().ReportProgress("Quest0002");
                Container.Get<QuestsManager>().ReportProgress("Quest0016");
            }
        }

        public void OnPowerupUsed()
        {
            Container.Get<QuestsManager>().ReportProgress("Quest0008");
        }

        public void OnPowerupPickedup()
        {
            Container.Get<QuestsManager>().ReportProgress("Quest0009");
        }
    }
}
