/*
 * Mutable service object holding player profile values, currency and counter values, leaderboard
 * entries and invitation data, all as plain settable properties.
 */
using System;
using System.Collections.Generic;
using FurFight.Framework.Data.PushNotificationsData;
using FurFight.Framework.Services;

namespace FurFight.Framework.Data
{
    public class DataHolderContext : IService
    {
        /// <summary>
        /// ServiceType is implemented explicitly and reports this class's own type, so it is only
        /// reachable through an IService reference.
        /// </summary>
        Type IService.ServiceType
        {
            get
            {
                return typeof(DataHolderContext);
            }
        }

        public string UserName { get; set; }

        public string PlayFabId { get; set; }

        public string Info { get; set; }

        public string CountryCode { get; set; }

        public int Rating { get; set; }

        public int Coins { get; set; }

        public int Diamonds { get; set; }

        public int PowerupUpgrades { get; set; }

        public int Chests { get; set; }

        public int MatchesCounter { get; set; }

        public bool IsTutorial { get; set; }

        public bool Authenticated { get; set; }

        public bool IsFirstTutorial { get; set; }

        /// <summary>
        /// PlayersScore keeps whatever sequence is assigned, without copying it.
        /// </summary>
        public IEnumerable<PlayerObject> PlayersScore { get; set; }

        public int PlayerRank { get; set; }

        public FriendsInvitaionsData FriendsInvitaionData { get; set; }

        public PlayInvitationData PlayInvitationData { get; set; }
    }
}
