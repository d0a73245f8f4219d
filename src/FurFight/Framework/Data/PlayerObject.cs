/*
 * Keeps a static in-memory roster of match participants, both Photon players and bots, and offers
 * lookups, score changes, rankings and free-slot search over it. Every create method appends to
 * the same shared list. Entries stay until they are removed or ClearPlayers is called, so the
 * roster outlives scene changes. Lookups scan the list and return the first match or null, and
 * score changes through a lookup key require that key to be in the roster. Team indexes double as
 * free-for-all slots, with -1 marking a player without one.
 */
using System.Collections.Generic;
using System.Linq;
using FurFight.Framework.CharactersFactory;
using FurFight.Framework.Constans;
using FurFight.Framework.Server.Helpers;
using UnityEngine;

namespace FurFight.Framework.Data
{
    public sealed class PlayerObject
    {
        public string name;
        public int rating;
        public string helmetId = string.Empty;
        public string weaponId = string.Empty;
        public string skinId = string.Empty;
        /// <summary>
        /// No create method here sets character or photonView, so lookups by them only match after
        /// they are assigned.
        /// </summary>
        public GameObject character;
        public PhotonView photonView;
        public PhotonPlayer photonPlayer;
        public int score;
        /// <summary>
        /// The FFA search methods assign a slot from 0 to MAX_PLAYER_IN_ROOM - 1, or -1 when none
        /// is free, and skip -1 when scanning.
        /// </summary>
        public int team;
        public string characterName;
        public bool isBot;
    }

    public static class PlayerObjectStore
    {
        /// <summary>
        /// Shared by every caller for the life of the process; it holds references, so changes to a
        /// returned PlayerObject show up in the roster.
        /// </summary>
        private static List<PlayerObject> players = new List<PlayerObject>();

        public static PlayerObject CreatePlayer(PhotonPlayer player)
        {
            // Delegates with an empty character name, so the player gets the lowest slot not taken
            // by another real player.
            return CreatePlayer(player, string.Empty);
        }

        public static PlayerObject CreatePlayer(PhotonPlayer player, string characterName, int team)
        {
            PlayerObject output = new PlayerObject();
            output.isBot = false;
            output.photonPlayer = player;
            output.name = player.name;
            // The rating comes from DataHelper.GlobalData.Rating whichever PhotonPlayer is passed.
            output.rating = DataHelper.GlobalData.Rating;
            output.characterName = characterName;
            output.team = team;
            players.Add(output);
            return output;
        }

        public static PlayerObject CreatePlayer(PhotonPlayer player, string characterName)
        {
            PlayerObject output = new PlayerObject();
            output.isBot = false;
            output.photonPlayer = player;
            output.name = player.name;
            output.rating = DataHelper.GlobalData.Rating;
            output.characterName = characterName;
            // Only real players are considered, so the returned slot may already belong to a bot.
            output.team = FindEmptyTeamFFA();
            players.Add(output);
            return output;
        }

        public static PlayerObject CreateAIPlayer(string name)
        {
            PlayerObject output = new PlayerObject();
            output.isBot = true;
            output.rating = GameConstants.BOT_RATING;
            // A bot takes a character name that no entry uses yet and shows that same name.
            output.characterName = RandomMissingClass();
            output.name = output.characterName;
            // Bots search slots across all entries, real and bot, unlike FindEmptyTeamFFA.
            output.team = FindEmptyTeamFFAAI();
            players.Add(output);
            return output;
        }

        public static void RemovePlayer(PhotonPlayer player)
        {
            // When no entry matches, GetPlayer returns null and List.Remove finds nothing, so the
            // roster is unchanged.
            players.Remove(GetPlayer(player));
        }

        public static void RemovePlayer(PhotonView playerPhotonView)
        {
            players.Remove(GetPlayer(playerPhotonView));
        }

        public static void RemovePlayer(GameObject playerCharacter)
        {
            players.Remove(GetPlayer(playerCharacter));
        }

        public static void RemovePlayer(PlayerObject playerObject)
        {
            players.Remove(playerObject);
        }

        public static void ClearPlayers()
        {
            players.Clear();
        }

        public static PlayerObject GetPlayer(int team)
        {
            // Returns the first entry in insertion order with that team, or null; GetPlayers
            // returns every one.
            return players.Find(X => X.team == team);
        }

        public static PlayerObject GetPlayer(GameObject playerCharacter)
        {
            // A null argument matches the first entry whose character is still unset.
            return players.Find(X => X.character == playerCharacter);
        }

        public static PlayerObject GetPlayer(PhotonPlayer player)
        {
            return players.Find(X => X.photonPlayer == player);
        }

        public static PlayerObject[] GetPlayers(int team)
        {
            return players.FindAll(X => X.team == team).ToArray();
        }

        public static PlayerObject GetPlayer(PhotonView playerPhotonView)
        {
            return players.Find(X => X.photonView == playerPhotonView);
        }

        public static PlayerObject[] GetRealPlayers()
        {
            return players.FindAll(X => X.isBot == false).ToArray();
        }

        public static PlayerObject[] GetAIPlayers()
        {
            return players.FindAll(X => X.isBot == true).ToArray();
        }

        public static PlayerObject[] GetAllPlayers()
        {
            return players.ToArray();
        }

        public static void AddPoint(PlayerObject playerObject)
        {
            playerObject.score++;
        }

        public static void AddPoints(PlayerObject playerObject, int points)
        {
            playerObject.score += points;
        }

        public static void SetPoints(PlayerObject playerObject, int points)
        {
            playerObject.score = points;
        }

        public static void AddPoint(PhotonView playerPhotonView)
        {
            // The view must be in the roster, or GetPlayer yields null and this line throws
            // NullReferenceException; the same holds for every key-based point method below.
            GetPlayer(playerPhotonView).score += 1;
        }

        public static void AddPoints(PhotonView playerPhotonView, int points)
        {
            GetPlayer(playerPhotonView).score += points;
        }

        public static void SetPoints(PhotonView playerPhotonView, int points)
        {
            GetPlayer(playerPhotonView).score = points;
        }

        public static void AddPoint(PhotonPlayer player)
        {
            GetPlayer(player).score += 1;
        }

        public static void AddPoints(PhotonPlayer player, int points)
        {
            GetPlayer(player).score += points;
        }

        public static void SetPoints(PhotonPlayer player, int points)
        {
            GetPlayer(player).score = points;
        }

        public static void AddPoint(GameObject playerCharacter)
        {
            GetPlayer(playerCharacter).score += 1;
        }

        public static void AddPoints(GameObject playerCharacter, int points)
        {
            GetPlayer(playerCharacter).score += points;
        }

        public static void SetPoints(GameObject playerCharacter, int points)
        {
            GetPlayer(playerCharacter).score = points;
        }

        public static void ResetAllPoints()
        {
            // Keeps every entry and only zeroes its score.
            for (int i = 0; i < players.Count; i++)
            {
                players[i].score = 0;
            }
        }

        /// <summary>
        /// Rank is the count of entries with a strictly higher score, so it starts at 0 and ties
        /// share a rank. With scores 5, 3, 3, 1, both 3s get rank 1 and the 1 gets rank 3.
        /// </summary>
        public static int GetPlayerRank(PhotonPlayer player)
        {
            PlayerObject[] players = GetAllPlayers();
            PlayerObject playerObj = GetPlayer(player);

            int rank = 0;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].score > playerObj.score)
                {
                    rank++;
                }
            }

            return rank;
        }

        public static int GetRealPlayerRank(PhotonPlayer player)
        {
            // Only real players are counted against, but the target itself is looked up among all
            // entries.
            PlayerObject[] players = GetRealPlayers();
            PlayerObject playerObj = GetPlayer(player);

            int rank = 0;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].score > playerObj.score)
                {
                    rank++;
                }
            }

            return rank;
        }

        public static int GetAIPlayerRank(PhotonPlayer player)
        {
            // Same rank rule, counted against bots only; the target is still found by
            // PhotonPlayer.
            PlayerObject[] players = GetAIPlayers();
            PlayerObject playerObj = GetPlayer(player);

            int rank = 0;
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].score > playerObj.score)
                {
                    rank++;
                }
            }

            return rank;
        }

        public static int playerCount
        {
            get
            {
                return players.Count;
            }
        }

        public static int realPlayerCount
        {
            get
            {
                int output = 0;

                for (int i = 0; i < players.Count; i++)
                {
                    if (!players[i].isBot)
                    {
                        output += 1;
                    }
                }

                return output;
            }
        }

        public static int AIPlayerCount
        {
            get
            {
                int output = 0;

                for (int i = 0; i < players.Count; i++)
                {
                    if (players[i].isBot)
                    {
                        output += 1;
                    }
                }

                return output;
            }
        }

        public static int FindEmptyTeamFFAAI()
        {
            // One flag per slot index; a team at or above MAX_PLAYER_IN_ROOM would fall outside
            // this array and throw IndexOutOfRangeException.
            bool[] takenTeams = new bool[GameConstants.MAX_PLAYER_IN_ROOM];

            for (int i = 0; i < players.Count; i++)
            {
                if (players[i].team != -1)
                {
                    takenTeams[players[i].team] = true;
                }
            }

            // Returns the lowest free slot: with teams 0 and 2 taken it returns 1, and when every
            // slot is taken it returns -1.
            for (int i = 0; i < takenTeams.Length; i++)
            {
                if (!takenTeams[i])
                {
                    return i;
                }
            }

            return -1;
        }

        public static int FindEmptyTeamFFA()
        {
            bool[] takenTeams = new bool[GameConstants.MAX_PLAYER_IN_ROOM];
            // This local array holds only real players and shadows the static list.
            PlayerObject[] players = PlayerObjectStore.GetRealPlayers();
            for (int i = 0; i < players.Length; i++)
            {
                if (players[i].team != -1)
                {
                    takenTeams[players[i].team] = true;
                }
            }

            for (int i = 0; i < takenTeams.Length; i++)
            {
                if (!takenTeams[i])
                {
                    return i;
                }
            }

            return -1;
        }

        public static string RandomMissingClass()
        {
            IEnumerable<string> characterNames = CharacterFactory.instance.getAllCharacters().Select(c => c.characterName);
            // Takes the first character name, in the order getAllCharacters returns them, that no
            // roster entry uses; the roster's names are re-read for each candidate.
            string result = characterNames.FirstOrDefault(n => !players.Select(p => p.characterName).Contains(n));
            // When every character is in use the first name is reused, and with no characters at
            // all the result is null.
            return result ?? characterNames.FirstOrDefault();
        }
    }
}
