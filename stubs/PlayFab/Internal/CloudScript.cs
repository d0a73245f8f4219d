// Stand-in for the game's PlayFab backend, part two: the twelve cloud-script functions the game calls through ExecuteCloudScript.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab.Internal
{
    internal static partial class PlayFabServer
    {
        internal const string LeaderboardStatistic = "Fur Fight Leaderboard";
        internal const int StartRating = 1000;
        internal const int ChestGoldPrice = 200;
        internal const string RateUsCurrency = "DI";
        internal const int RateUsAmount = 10;
        // By rank (0 = best): the coins PodiumGUI shows, and the rating change.
        internal static readonly int[] CoinsByRank = { 40, 25, 15, 10 };
        internal static readonly int[] RatingByRank = { 20, 10, -5, -10 };

        // Returns the script's result; a function that refuses returns an object with "Error" set, as the callers' data classes expect.
        internal static ExecuteCloudScriptResult ExecuteCloudScript(string caller, string functionName, object parameter)
        {
            ServerAccount account = Account(caller);
            JObject p = parameter == null ? new JObject() : parameter as JObject ?? JObject.FromObject(parameter);
            ExecuteCloudScriptResult result = new ExecuteCloudScriptResult { FunctionName = functionName };
            switch (functionName)
            {
                case "getServerTime":
                    // No zone suffix: DateTime.Parse then keeps the UTC value the caller compares with DateTime.UtcNow.
                    result.FunctionResult = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
                    return result;
                case "getRandomResultTable":
                    result.FunctionResult = GetRandomResultTable(account, Text(p, "dropTableId"));
                    break;
                case "buyChestWithGold":
                    result.FunctionResult = BuyChestWithGold(account);
                    break;
                case "gameEndHandler":
                    result.FunctionResult = GameEndHandler(account, Number(p, "Rank", -1), Number(p, "Rating", 0));
                    break;
                case "addCurrency":
                    result.FunctionResult = AddCurrencyScript(account, Text(p, "currencyCode"), Number(p, "amount", 0));
                    break;
                case "rateUsReward":
                    result.FunctionResult = RateUsReward(account);
                    break;
                case "collectAchievementReward":
                    result.FunctionResult = CollectAchievementReward(account, Text(p, "achievementId"), Text(p, "currencyId"), Number(p, "currencyValue", 0));
                    break;
                case "reportCheater":
                    result.FunctionResult = ReportCheater(account, Text(p, "cheaterUserId"));
                    break;
                case "loadLocalLeaderboard":
                    result.FunctionResult = LoadLocalLeaderboard(account, Text(p, "LeaderboardId") ?? LeaderboardStatistic, Number(p, "StartPosition", 0), Number(p, "MaxResults", 100));
                    break;
                case "inviteToPlay":
                    result.FunctionResult = InviteToPlay(account, Text(p, "senderName"), Text(p, "receiverId"), Text(p, "roomName"));
                    break;
                case "addToFriends":
                    result.FunctionResult = AddToFriends(account, Text(p, "friendId"), Text(p, "senderName"));
                    break;
                case "sendNotification":
                    result.FunctionResult = SendNotification(Text(p, "receiverId"), Text(p, "senderName"), Text(p, "notificationTitle"), Text(p, "notificationBody"));
                    break;
                default:
                    result.Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No cloud-script function " + functionName };
                    return result;
            }
            Save();
            return result;
        }

        // One chest (CH -1): a power-up upgrade (PU +1) or some diamonds, then an item drawn by weight; an item already owned
        // is not granted again but turned into diamonds by its rarity (its first tag).
        private static JObject GetRandomResultTable(ServerAccount account, string dropTableId)
        {
            if (dropTableId == null || !Seed.DropTables.ContainsKey(dropTableId))
            {
                return Refusal("No drop table " + dropTableId);
            }
            if (Balance(account, "CH") < 1)
            {
                return Refusal("No chests to open");
            }
            // The seed comes from the PlayFabId and the account's draw count, so one account gets
            // the same sequence of chest results on every run, unlike PlayFab's random result
            // tables, which draw at random on the server.
            Random random = new Random(DrawSeed(account.PlayFabId, account.ChestDraws));
            account.ChestDraws++;
            string itemId = Draw(dropTableId, random, 0);
            CatalogItem item = FindCatalogItem(itemId);
            if (item == null)
            {
                return Refusal("Drop table " + dropTableId + " gave " + itemId + ", which is not in the catalog");
            }
            AddCurrency(account, "CH", -1);
            bool upgrade = random.Next(4) == 0;
            int diamonds = 0;
            if (upgrade)
            {
                AddCurrency(account, "PU", 1);
            }
            else
            {
                diamonds = 5 * (1 + random.Next(4));
                AddCurrency(account, "DI", diamonds);
            }
            bool duplicate = account.Inventory.Any(i => i.ItemId == itemId);
            int disenchant = 0;
            if (duplicate)
            {
                disenchant = DisenchantValue(item);
                AddCurrency(account, "DI", disenchant);
            }
            else
            {
                Grant(account, itemId);
            }
            return JObject.FromObject(new
            {
                Error = (string)null,
                IsPowerupUpgrade = upgrade,
                GrantedDiamonds = diamonds,
                IsDuplicate = duplicate,
                GrantedItem = itemId,
                DisenchantDiamonds = disenchant
            });
        }

        // An entry naming another drop table draws from that table.
        private static string Draw(string dropTableId, Random random, int depth)
        {
            // PlayFab's random result tables mark each entry as either an item or a table; here an
            // entry counts as a table whenever its id is also a table id, and after eight nested
            // levels that id is returned as the item.
            List<DropTableEntry> entries = Seed.DropTables[dropTableId].Where(e => e.Weight > 0).ToList();
            if (entries.Count == 0)
            {
                return null;
            }
            int roll = random.Next(entries.Sum(e => e.Weight));
            DropTableEntry chosen = entries.First(e => (roll -= e.Weight) < 0);
            if (depth < 8 && chosen.ItemId != null && Seed.DropTables.ContainsKey(chosen.ItemId))
            {
                return Draw(chosen.ItemId, random, depth + 1);
            }
            return chosen.ItemId;
        }

        private static int DrawSeed(string playFabId, int draws)
        {
            uint hash = 2166136261;
            foreach (char c in playFabId)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)(hash ^ (uint)(draws * 7919));
        }

        private static int DisenchantValue(CatalogItem item)
        {
            string rarity = item.Tags != null && item.Tags.Count > 0 ? item.Tags[0] : null;
            switch (rarity)
            {
                case "Epic":
                    return 25;
                case "Legendary":
                    return 50;
                case "Character":
                    return 100;
                default:
                    return 10;
            }
        }

        private static JObject BuyChestWithGold(ServerAccount account)
        {
            if (Balance(account, "CO") < ChestGoldPrice)
            {
                return JObject.FromObject(new { Error = "Not enough coins: a chest costs " + ChestGoldPrice, Chests = Balance(account, "CH") });
            }
            AddCurrency(account, "CO", -ChestGoldPrice);
            AddCurrency(account, "CH", 1);
            return JObject.FromObject(new { Error = (string)null, Chests = Balance(account, "CH") });
        }

        // Rank 0 is best. Coins and rating change by rank; the new rating goes to user data "userRating" and the leaderboard statistic.
        // Currency holds the new totals.
        private static JObject GameEndHandler(ServerAccount account, int rank, int rating)
        {
            if (rating <= 0 && !int.TryParse(UserDataValue(account, "userRating"), out rating))
            {
                rating = StartRating;
            }
            if (rating <= 0)
            {
                rating = StartRating;
            }
            bool ranked = rank >= 0 && rank < CoinsByRank.Length;
            int newRating = Math.Max(0, rating + (ranked ? RatingByRank[rank] : 0));
            AddCurrency(account, "CO", ranked ? CoinsByRank[rank] : 0);
            SetUserData(account, "userRating", newRating.ToString(CultureInfo.InvariantCulture));
            account.Statistics[LeaderboardStatistic] = newRating;
            JObject currency = new JObject();
            foreach (string code in CurrencyCodes)
            {
                currency[code] = Balance(account, code);
            }
            return new JObject { { "Currency", currency }, { "Rating", newRating } };
        }

        private static JObject AddCurrencyScript(ServerAccount account, string currencyCode, int amount)
        {
            if (!CurrencyCodes.Contains(currencyCode))
            {
                return Refusal("Unknown currency " + currencyCode);
            }
            if (amount < 0)
            {
                return Refusal("Negative amount " + amount);
            }
            AddCurrency(account, currencyCode, amount);
            return JObject.FromObject(new { Error = (string)null, CurrencyCode = currencyCode, Balance = Balance(account, currencyCode) });
        }

        // Once per account.
        private static JObject RateUsReward(ServerAccount account)
        {
            if (account.RateUsRewarded)
            {
                return Refusal("Already rewarded");
            }
            account.RateUsRewarded = true;
            AddCurrency(account, RateUsCurrency, RateUsAmount);
            return JObject.FromObject(new { Error = (string)null, CurrencyCode = RateUsCurrency, Amount = RateUsAmount });
        }

        // Once per achievement: the reward is added and the id kept in user data "RewardedAchievements" as {"Ids":[...]}.
        private static JObject CollectAchievementReward(ServerAccount account, string achievementId, string currencyCode, int amount)
        {
            if (string.IsNullOrEmpty(achievementId))
            {
                return Refusal("No achievement id");
            }
            if (!CurrencyCodes.Contains(currencyCode) || amount < 0)
            {
                return Refusal("Bad reward " + amount + " " + currencyCode);
            }
            List<string> ids = new List<string>();
            string stored = UserDataValue(account, "RewardedAchievements");
            if (stored != null)
            {
                JToken parsed = ParseOrNull(stored);
                if (parsed is JObject && parsed["Ids"] is JArray)
                {
                    ids = parsed["Ids"].Values<string>().ToList();
                }
            }
            if (ids.Contains(achievementId))
            {
                return Refusal("Achievement " + achievementId + " already rewarded");
            }
            ids.Add(achievementId);
            AddCurrency(account, currencyCode, amount);
            SetUserData(account, "RewardedAchievements", new JObject { { "Ids", new JArray(ids) } }.ToString(Newtonsoft.Json.Formatting.None));
            return JObject.FromObject(new { Error = (string)null, Ids = ids });
        }

        private static JObject ReportCheater(ServerAccount account, string cheaterId)
        {
            if (string.IsNullOrEmpty(cheaterId))
            {
                return Refusal("No cheater id");
            }
            Data.CheaterReports.Add(new CheaterReport { ReporterId = account.PlayFabId, CheaterId = cheaterId, Time = DateTime.UtcNow });
            return JObject.FromObject(new { Error = (string)null, Reports = Data.CheaterReports.Count(r => r.CheaterId == cheaterId) });
        }

        // The players whose user data "UserLocation" is the caller's, ranked on the statistic.
        private static JObject LoadLocalLeaderboard(ServerAccount account, string statistic, int startPosition, int maxResults)
        {
            string country = UserDataValue(account, "UserLocation");
            if (string.IsNullOrEmpty(country))
            {
                return JObject.FromObject(new { Result = new PlayerLeaderboardEntry[0], Error = "The caller has no UserLocation" });
            }
            IEnumerable<ServerAccount> locals = Data.Accounts.Values
                .Where(a => a.Statistics.ContainsKey(statistic) && string.Equals(UserDataValue(a, "UserLocation"), country, StringComparison.OrdinalIgnoreCase));
            List<PlayerLeaderboardEntry> rows = Ranked(locals, statistic).Skip(Math.Max(0, startPosition)).Take(Math.Max(0, maxResults)).ToList();
            return JObject.FromObject(new { Result = rows, Error = (string)null });
        }

        // Writes the receiver's "PlayInvitationData" (read by ReceivePlayInvitationCommand) and pushes to the receiver.
        private static JObject InviteToPlay(ServerAccount sender, string senderName, string receiverId, string roomName)
        {
            ServerAccount receiver = FindPlayer(receiverId);
            if (receiver == null)
            {
                return Refusal("No player " + receiverId);
            }
            senderName = senderName ?? sender.DisplayName;
            JObject invitation = new JObject
            {
                { "SenderId", sender.PlayFabId },
                { "SenderName", senderName },
                { "Receiverid", receiver.PlayFabId },
                { "RoomName", roomName }
            };
            SetUserData(receiver, "PlayInvitationData", invitation.ToString(Newtonsoft.Json.Formatting.None));
            receiver.Pushes.Add(senderName + " invites you to play");
            return JObject.FromObject(new { Error = (string)null });
        }

        // friendId is what the player typed (a display name, or a PlayFabId). Adds {FriendId: sender's PlayFabId, SenderName}
        // to the receiver's "FriendsInvitaionData" (read by ReceiveFriendsInvitationsCommand) and pushes to the receiver.
        private static JObject AddToFriends(ServerAccount sender, string friendId, string senderName)
        {
            ServerAccount receiver = FindPlayer(friendId);
            if (receiver == null)
            {
                return Refusal("No player " + friendId);
            }
            if (receiver == sender)
            {
                return Refusal("A player cannot befriend themselves");
            }
            if (receiver.Friends.Contains(sender.PlayFabId))
            {
                return Refusal("Already friends");
            }
            senderName = senderName ?? sender.DisplayName;
            JArray invitations = new JArray();
            JToken stored = ParseOrNull(UserDataValue(receiver, "FriendsInvitaionData"));
            if (stored is JObject && stored["FriendsInvitaions"] is JArray)
            {
                invitations = (JArray)stored["FriendsInvitaions"];
            }
            foreach (JToken old in invitations.Where(i => i is JObject && (string)i["FriendId"] == sender.PlayFabId).ToList())
            {
                old.Remove();
            }
            invitations.Add(new JObject { { "FriendId", sender.PlayFabId }, { "SenderName", senderName } });
            SetUserData(receiver, "FriendsInvitaionData", new JObject { { "FriendsInvitaions", invitations } }.ToString(Newtonsoft.Json.Formatting.None));
            receiver.Pushes.Add(senderName + " wants to be your friend");
            return JObject.FromObject(new { Error = (string)null });
        }

        private static JObject SendNotification(string receiverId, string senderName, string title, string body)
        {
            ServerAccount receiver = FindPlayer(receiverId);
            if (receiver == null)
            {
                return Refusal("No player " + receiverId);
            }
            string message = !string.IsNullOrEmpty(body) ? body : !string.IsNullOrEmpty(title) ? title : "Message from " + senderName;
            receiver.Pushes.Add(message);
            return JObject.FromObject(new { Error = (string)null });
        }

        // By PlayFabId, else by display name.
        private static ServerAccount FindPlayer(string idOrName)
        {
            ServerAccount account;
            if (idOrName != null && Data.Accounts.TryGetValue(idOrName, out account))
            {
                return account;
            }
            return FindByDisplayName(idOrName);
        }

        private static JObject Refusal(string message)
        {
            return new JObject { { "Error", message } };
        }

        private static JToken ParseOrNull(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                return JToken.Parse(json);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        private static string Text(JObject p, string name)
        {
            JToken value = p[name];
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }

        private static int Number(JObject p, string name, int fallback)
        {
            JToken value = p[name];
            int number;
            return value != null && int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : fallback;
        }
    }
}
