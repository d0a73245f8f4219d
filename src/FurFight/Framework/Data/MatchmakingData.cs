/*
 * Static, shared matchmaking state: a dictionary and a list of local matches, the online match
 * list, the selected game, mode and match indices, a host flag and match info.
 */
using System.Collections.Generic;
using FurFight.Framework.Constans;
using UnityEngine;
using UnityEngine.Networking.Match;


namespace FurFight.Framework.Data
{
    public static class MatchmakingData
    {
        /// <summary>
        /// Each LocalMatchDesc records Time.time at construction as lastSeenTime.
        /// </summary>
        public class LocalMatchDesc
        {
            public string name;
            public string networkAddress;
            public int networkPort;
            public float lastSeenTime;

            public LocalMatchDesc(string name, string networkAddress, int networkPort)
            {
                this.name = name;
                this.networkAddress = networkAddress;
                this.networkPort = networkPort;
                this.lastSeenTime = Time.time;
            }
        }

        /// <summary>
        /// The dictionary and the list are separate collections, so adding to one does not add to
        /// the other.
        /// </summary>
        public static Dictionary<string, LocalMatchDesc> localMatchDict = new Dictionary<string, LocalMatchDesc>();

        public static List<LocalMatchDesc> localMatchList = new List<LocalMatchDesc>();

        //the amount of seconds that a local match should stay on the matchlist after no contact
        public static float localMMStayOnList = 4;

        //name of the match
        public static string gameName = "Fur Fight";
        public static MatchInfo matchInfo;
        public static int selectedGame;
        public static int selectedMode;
        public static int selectedMatch;
        public static List<MatchDesc> onlineMatchList = new List<MatchDesc>();
        public static bool isHost;
        public static MatchDesc selectedOnlineMatch;
    }
}
