// Stand-in for the game's PlayFab backend: an in-process server keeping accounts, user data, inventory, currencies, statistics and friends in <persistentDataPath>/PlayFabServer.json (or the file FURFIGHT_SERVER names), seeded from PlayFab/Seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab.Internal
{
    // Thrown by the server for a request it refuses; the client API turns it into a PlayFabError.
    internal sealed class PlayFabServerException : Exception
    {
        public readonly PlayFabErrorCode Code;

        public PlayFabServerException(PlayFabErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }

    internal sealed class ServerAccount
    {
        public string PlayFabId;
        public string DisplayName;
        public DateTime Created;
        public int Logins;
        public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        public List<ItemInstance> Inventory = new List<ItemInstance>();
        public Dictionary<string, int> Currencies = new Dictionary<string, int>();
        public Dictionary<string, int> Statistics = new Dictionary<string, int>();
        public List<string> Friends = new List<string>();
        public string FacebookToken;
        public string PushToken;
        public List<string> Pushes = new List<string>();
        public int ChestDraws;
        public bool RateUsRewarded;
        public bool Banned;
    }

    internal sealed class CheaterReport
    {
        public string ReporterId;
        public string CheaterId;
        public DateTime Time;
    }

    internal sealed class ServerData
    {
        public int AccountCounter;
        public long ItemCounter;
        // "AndroidDevice:<id>" or "Custom:<id>" -> PlayFabId
        public Dictionary<string, string> Logins = new Dictionary<string, string>();
        public Dictionary<string, ServerAccount> Accounts = new Dictionary<string, ServerAccount>();
        public List<CheaterReport> CheaterReports = new List<CheaterReport>();
        // Title data the game's team set after the seed; it wins over the seed's.
        public Dictionary<string, string> TitleData = new Dictionary<string, string>();
    }

    internal sealed class DropTableEntry
    {
        public string ItemId;
        public int Weight;
    }

    // The seed file's shape (see the shared contract).
    internal sealed class ServerSeed
    {
        public Dictionary<string, string> TitleData = new Dictionary<string, string>();
        public string CatalogVersion = "Fur Fight Assets";
        public List<CatalogItem> Catalog = new List<CatalogItem>();
        public Dictionary<string, List<StoreItem>> Stores = new Dictionary<string, List<StoreItem>>();
        public Dictionary<string, List<DropTableEntry>> DropTables = new Dictionary<string, List<DropTableEntry>>();
        public List<string> StartingInventory = new List<string>();
        public Dictionary<string, int> StartingCurrencies = new Dictionary<string, int>();
    }

    internal static partial class PlayFabServer
    {
        internal static readonly string[] CurrencyCodes = { "CO", "DI", "PU", "CH" };

        private static ServerData data;
        private static ServerSeed seed;
        private static string loadedText;
        private static bool saved;

        internal static string StatePath
        {
            get
            {
                // FURFIGHT_SERVER lets two devices (two data folders) share one server.
                string path = Environment.GetEnvironmentVariable("FURFIGHT_SERVER");
                return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "PlayFabServer.json") : Path.GetFullPath(path);
            }
        }

        internal static string SeedPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "PlayFab", "Seed.json"); }
        }

        internal static ServerSeed Seed
        {
            get
            {
                if (seed == null)
                {
                    seed = LoadSeed();
                }
                return seed;
            }
        }

        internal static ServerData Data
        {
            get { return data; }
        }

        // Serves one request while this process holds the state file alone (other processes wait): reloads the state unless the file
        // holds the text this process last read or wrote after a request that did not throw, does the work, and writes back what it saved.
        internal static T Serve<T>(Func<T> work)
        {
            T result = default(T);
            string path = StatePath;
            PhotonShare.Update(path, text =>
            {
                if (data == null || text != loadedText)
                {
                    data = ReadState(path, text);
                }
                saved = false;
                loadedText = null;
                result = work();
                loadedText = saved ? JsonConvert.SerializeObject(data, Formatting.Indented) : text;
                return loadedText;
            });
            return result;
        }

        internal static void Forget()
        {
            data = null;
            seed = null;
        }

        internal static string StateJson()
        {
            return Serve(() => JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        private static ServerData ReadState(string path, string text)
        {
            ServerData state = null;
            try
            {
                state = JsonConvert.DeserializeObject<ServerData>(text);
            }
            catch (Exception e)
            {
                Debug.LogError("PlayFab server: cannot read " + path + ": " + e.Message);
            }
            return state ?? new ServerData();
        }

        // The request's changes are written when it ends (see Serve).
        internal static void Save()
        {
            saved = true;
        }

        private static ServerSeed LoadSeed()
        {
            ServerSeed loaded = null;
            string path = SeedPath;
            if (File.Exists(path))
            {
                try
                {
                    loaded = JsonConvert.DeserializeObject<ServerSeed>(File.ReadAllText(path));
                }
                catch (Exception e)
                {
                    Debug.LogError("PlayFab server: cannot read seed " + path + ": " + e.Message);
                }
            }
            else
            {
                Debug.LogError("PlayFab server: seed not found at " + path);
            }
            loaded = loaded ?? new ServerSeed();
            loaded.TitleData = loaded.TitleData ?? new Dictionary<string, string>();
            loaded.Catalog = loaded.Catalog ?? new List<CatalogItem>();
            loaded.Stores = loaded.Stores ?? new Dictionary<string, List<StoreItem>>();
            loaded.DropTables = loaded.DropTables ?? new Dictionary<string, List<DropTableEntry>>();
            loaded.StartingInventory = loaded.StartingInventory ?? new List<string>();
            loaded.StartingCurrencies = loaded.StartingCurrencies ?? new Dictionary<string, int>();
            return loaded;
        }

        // ---- accounts ----

        internal static ServerAccount Account(string playFabId)
        {
            ServerAccount account;
            if (playFabId == null || !Data.Accounts.TryGetValue(playFabId, out account))
            {
                throw new PlayFabServerException(PlayFabErrorCode.AccountNotFound, "No account " + playFabId);
            }
            return account;
        }

        internal static ServerAccount FindByDisplayName(string displayName)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                return null;
            }
            return Data.Accounts.Values.FirstOrDefault(a => string.Equals(a.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
        }

        internal static LoginResult Login(string kind, string loginId, bool createAccount)
        {
            if (string.IsNullOrEmpty(loginId))
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, kind + " id is empty");
            }
            ServerData d = Data;
            string key = kind + ":" + loginId;
            bool created = false;
            string playFabId;
            if (!d.Logins.TryGetValue(key, out playFabId) || !d.Accounts.ContainsKey(playFabId))
            {
                if (!createAccount)
                {
                    throw new PlayFabServerException(PlayFabErrorCode.AccountNotFound, "No account for " + key);
                }
                playFabId = CreateAccount(d).PlayFabId;
                d.Logins[key] = playFabId;
                created = true;
            }
            ServerAccount account = d.Accounts[playFabId];
            if (account.Banned)
            {
                throw new PlayFabServerException(PlayFabErrorCode.AccountBanned, "The account is banned");
            }
            account.Logins++;
            Save();
            // The session ticket in this stub is built from the PlayFabId and the account's login
            // count in hex, so the fifth login gives the id followed by "-00000005". PlayFab
            // instead issues its own opaque ticket.
            return new LoginResult { PlayFabId = playFabId, NewlyCreated = created, SessionTicket = playFabId + "-" + account.Logins.ToString("X8") };
        }

        private static ServerAccount CreateAccount(ServerData d)
        {
            d.AccountCounter++;
            ServerAccount account = new ServerAccount
            {
                PlayFabId = (0xF00D000000000000UL + (ulong)d.AccountCounter).ToString("X16"),
                Created = DateTime.UtcNow
            };
            foreach (string code in CurrencyCodes.Union(Seed.StartingCurrencies.Keys))
            {
                int amount;
                Seed.StartingCurrencies.TryGetValue(code, out amount);
                account.Currencies[code] = amount;
            }
            d.Accounts[account.PlayFabId] = account;
            foreach (string itemId in Seed.StartingInventory)
            {
                if (FindCatalogItem(itemId) == null)
                {
                    Debug.LogError("PlayFab server: starting item " + itemId + " is not in the catalog");
                    continue;
                }
                Grant(account, itemId);
            }
            return account;
        }

        internal static GetAccountInfoResult GetAccountInfo(string caller)
        {
            ServerAccount account = Account(caller);
            return new GetAccountInfoResult { AccountInfo = new UserAccountInfo { TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName } } };
        }

        // Display names are 3 to 25 characters and unique across accounts, whatever the case.
        internal static UpdateUserTitleDisplayNameResult UpdateDisplayName(string caller, string displayName)
        {
            ServerAccount account = Account(caller);
            if (displayName == null || displayName.Length < 3 || displayName.Length > 25)
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "DisplayName must be 3 to 25 characters");
            }
            ServerAccount holder = FindByDisplayName(displayName);
            if (holder != null && holder != account)
            {
                throw new PlayFabServerException(PlayFabErrorCode.NameNotAvailable, "Name not available: " + displayName);
            }
            account.DisplayName = displayName;
            Save();
            return new UpdateUserTitleDisplayNameResult { DisplayName = displayName };
        }

        internal static AndroidDevicePushNotificationRegistrationResult RegisterPush(string caller, string deviceToken, bool sendConfirmation)
        {
            ServerAccount account = Account(caller);
            if (string.IsNullOrEmpty(deviceToken))
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "DeviceToken is empty");
            }
            // A device token belongs to the account that registered it last.
            foreach (ServerAccount other in Data.Accounts.Values.Where(a => a.PushToken == deviceToken))
            {
                other.PushToken = null;
            }
            account.PushToken = deviceToken;
            // The confirmation is only queued in the account's Pushes list, where TakePush later
            // hands it out. PlayFab sends it through the platform's push notification service.
            if (sendConfirmation)
            {
                account.Pushes.Add("Push notifications are enabled");
            }
            Save();
            return new AndroidDevicePushNotificationRegistrationResult();
        }

        // The next push queued for the account, if this device's token is the one it registered; null otherwise.
        internal static string TakePush(string playFabId, string deviceToken)
        {
            return Serve(() => NextPush(playFabId, deviceToken));
        }

        private static string NextPush(string playFabId, string deviceToken)
        {
            ServerAccount account;
            if (!Data.Accounts.TryGetValue(playFabId, out account) || account.PushToken != deviceToken || account.Pushes.Count == 0)
            {
                return null;
            }
            string message = account.Pushes[0];
            account.Pushes.RemoveAt(0);
            Save();
            return message;
        }

        internal static LinkFacebookAccountResult LinkFacebookAccount(string caller, string accessToken)
        {
            ServerAccount account = Account(caller);
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "AccessToken is empty");
            }
            // The access token is stored and compared only as a plain string, with no check
            // against Facebook. PlayFab validates the token with Facebook before it links the
            // account.
            if (Data.Accounts.Values.Any(a => a != account && a.FacebookToken == accessToken))
            {
                throw new PlayFabServerException(PlayFabErrorCode.AccountAlreadyLinked, "This Facebook account is linked to another player");
            }
            account.FacebookToken = accessToken;
            Save();
            return new LinkFacebookAccountResult();
        }

        // ---- title and user data ----

        internal static GetTitleDataResult GetTitleData()
        {
            var data = new Dictionary<string, string>(Seed.TitleData);
            foreach (KeyValuePair<string, string> pair in Data.TitleData)
            {
                data[pair.Key] = pair.Value;
            }
            return new GetTitleDataResult { Data = data };
        }

        internal static GetUserDataResult GetUserData(string caller, string playFabId, List<string> keys)
        {
            Account(caller);
            ServerAccount account = Account(string.IsNullOrEmpty(playFabId) ? caller : playFabId);
            Dictionary<string, UserDataRecord> result = new Dictionary<string, UserDataRecord>();
            // This stub returns every record when another player's data is asked for. PlayFab
            // returns another player's data only where its permission is Public.
            foreach (KeyValuePair<string, UserDataRecord> pair in account.Data)
            {
                if (keys == null || keys.Count == 0 || keys.Contains(pair.Key))
                {
                    result[pair.Key] = new UserDataRecord { Value = pair.Value.Value, LastUpdated = pair.Value.LastUpdated };
                }
            }
            return new GetUserDataResult { Data = result };
        }

        // A null value removes the key.
        internal static UpdateUserDataResult UpdateUserData(string caller, Dictionary<string, string> values)
        {
            ServerAccount account = Account(caller);
            if (values != null)
            {
                foreach (KeyValuePair<string, string> pair in values)
                {
                    SetUserData(account, pair.Key, pair.Value);
                }
            }
            Save();
            return new UpdateUserDataResult();
        }

        internal static void SetUserData(ServerAccount account, string key, string value)
        {
            if (value == null)
            {
                account.Data.Remove(key);
            }
            else
            {
                account.Data[key] = new UserDataRecord { Value = value, LastUpdated = DateTime.UtcNow };
            }
        }

        internal static string UserDataValue(ServerAccount account, string key)
        {
            UserDataRecord record;
            return account.Data.TryGetValue(key, out record) ? record.Value : null;
        }

        // ---- catalog, stores, inventory, currencies ----

        internal static CatalogItem FindCatalogItem(string itemId)
        {
            return Seed.Catalog.FirstOrDefault(i => i.ItemId == itemId);
        }

        private static void CheckCatalogVersion(string catalogVersion)
        {
            if (!string.IsNullOrEmpty(catalogVersion) && catalogVersion != Seed.CatalogVersion)
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "Unknown catalog version " + catalogVersion);
            }
        }

        internal static GetCatalogItemsResult GetCatalogItems(string catalogVersion)
        {
            CheckCatalogVersion(catalogVersion);
            return new GetCatalogItemsResult { Catalog = Seed.Catalog.Select(CopyOf).ToList() };
        }

        internal static GetStoreItemsResult GetStoreItems(string catalogVersion, string storeId)
        {
            CheckCatalogVersion(catalogVersion);
            List<StoreItem> store;
            if (storeId == null || !Seed.Stores.TryGetValue(storeId, out store))
            {
                throw new PlayFabServerException(PlayFabErrorCode.StoreNotFound, "No store " + storeId);
            }
            List<StoreItem> copy = store.Select(s => new StoreItem
            {
                ItemId = s.ItemId,
                VirtualCurrencyPrices = new Dictionary<string, uint>(s.VirtualCurrencyPrices ?? new Dictionary<string, uint>())
            }).ToList();
            return new GetStoreItemsResult { Store = copy };
        }

        internal static GetUserInventoryResult GetUserInventory(string caller)
        {
            ServerAccount account = Account(caller);
            List<ItemInstance> items = account.Inventory.Select(i => new ItemInstance
            {
                ItemId = i.ItemId,
                ItemInstanceId = i.ItemInstanceId,
                ItemClass = i.ItemClass,
                CatalogVersion = i.CatalogVersion,
                DisplayName = i.DisplayName,
                PurchaseDate = i.PurchaseDate
            }).ToList();
            Dictionary<string, int> currencies = new Dictionary<string, int>(account.Currencies);
            foreach (string code in CurrencyCodes)
            {
                if (!currencies.ContainsKey(code))
                {
                    currencies[code] = 0;
                }
            }
            return new GetUserInventoryResult { Inventory = items, VirtualCurrency = currencies };
        }

        // The price must be the item's catalog price or its price in one of the stores, in that currency.
        internal static PurchaseItemResult PurchaseItem(string caller, string itemId, string currency, int price)
        {
            ServerAccount account = Account(caller);
            CatalogItem item = FindCatalogItem(itemId);
            if (item == null)
            {
                throw new PlayFabServerException(PlayFabErrorCode.ItemNotFound, "No catalog item " + itemId);
            }
            List<uint> prices = new List<uint>();
            uint catalogPrice;
            if (item.VirtualCurrencyPrices != null && currency != null && item.VirtualCurrencyPrices.TryGetValue(currency, out catalogPrice))
            {
                prices.Add(catalogPrice);
            }
            // The request names no store, so here a price from any store counts, and so does the
            // catalog price. PlayFab checks the price against the one store named in the purchase,
            // or against the catalog when none is named.
            foreach (StoreItem entry in Seed.Stores.Values.SelectMany(s => s).Where(s => s.ItemId == itemId && s.VirtualCurrencyPrices != null))
            {
                uint storePrice;
                if (currency != null && entry.VirtualCurrencyPrices.TryGetValue(currency, out storePrice))
                {
                    prices.Add(storePrice);
                }
            }
            if (prices.Count == 0)
            {
                throw new PlayFabServerException(PlayFabErrorCode.WrongVirtualCurrency, itemId + " is not sold for " + currency);
            }
            if (price < 0 || !prices.Contains((uint)price))
            {
                throw new PlayFabServerException(PlayFabErrorCode.WrongPrice, itemId + " costs " + string.Join(" or ", prices.Distinct()) + " " + currency);
            }
            if (Balance(account, currency) < price)
            {
                throw new PlayFabServerException(PlayFabErrorCode.InsufficientFunds, "Not enough " + currency + " for " + itemId);
            }
            account.Currencies[currency] = Balance(account, currency) - price;
            Grant(account, itemId);
            Save();
            return new PurchaseItemResult();
        }

        internal static ItemInstance Grant(ServerAccount account, string itemId)
        {
            CatalogItem item = FindCatalogItem(itemId);
            if (item == null)
            {
                throw new PlayFabServerException(PlayFabErrorCode.ItemNotFound, "No catalog item " + itemId);
            }
            ServerData d = Data;
            d.ItemCounter++;
            ItemInstance instance = new ItemInstance
            {
                ItemId = item.ItemId,
                ItemInstanceId = d.ItemCounter.ToString("X16"),
                ItemClass = item.ItemClass,
                CatalogVersion = Seed.CatalogVersion,
                DisplayName = item.DisplayName,
                PurchaseDate = DateTime.UtcNow
            };
            account.Inventory.Add(instance);
            return instance;
        }

        internal static int Balance(ServerAccount account, string currency)
        {
            int amount;
            return currency != null && account.Currencies.TryGetValue(currency, out amount) ? amount : 0;
        }

        internal static void AddCurrency(ServerAccount account, string currency, int amount)
        {
            account.Currencies[currency] = Balance(account, currency) + amount;
        }

        private static CatalogItem CopyOf(CatalogItem item)
        {
            return new CatalogItem
            {
                ItemId = item.ItemId,
                ItemClass = item.ItemClass,
                DisplayName = item.DisplayName,
                Description = item.Description,
                Tags = item.Tags == null ? new List<string>() : new List<string>(item.Tags),
                VirtualCurrencyPrices = item.VirtualCurrencyPrices == null ? new Dictionary<string, uint>() : new Dictionary<string, uint>(item.VirtualCurrencyPrices)
            };
        }

        // ---- friends ----

        internal static AddFriendResult AddFriend(string caller, string friendPlayFabId, string friendDisplayName)
        {
            ServerAccount account = Account(caller);
            ServerAccount friend;
            if (!string.IsNullOrEmpty(friendPlayFabId))
            {
                friend = Account(friendPlayFabId);
            }
            else if (!string.IsNullOrEmpty(friendDisplayName))
            {
                friend = FindByDisplayName(friendDisplayName);
                if (friend == null)
                {
                    throw new PlayFabServerException(PlayFabErrorCode.AccountNotFound, "No player named " + friendDisplayName);
                }
            }
            else
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "No friend named");
            }
            if (friend == account)
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "A player cannot befriend themselves");
            }
            if (account.Friends.Contains(friend.PlayFabId))
            {
                throw new PlayFabServerException(PlayFabErrorCode.UsersAlreadyFriends, friend.PlayFabId + " is already a friend");
            }
            account.Friends.Add(friend.PlayFabId);
            Save();
            return new AddFriendResult { Created = true };
        }

        internal static RemoveFriendResult RemoveFriend(string caller, string friendPlayFabId)
        {
            ServerAccount account = Account(caller);
            if (account.Friends.Remove(friendPlayFabId))
            {
                Save();
            }
            return new RemoveFriendResult();
        }

        internal static GetFriendsListResult GetFriendsList(string caller)
        {
            ServerAccount account = Account(caller);
            List<FriendInfo> friends = new List<FriendInfo>();
            foreach (string id in account.Friends)
            {
                ServerAccount friend;
                if (Data.Accounts.TryGetValue(id, out friend))
                {
                    friends.Add(new FriendInfo { FriendPlayFabId = id, TitleDisplayName = friend.DisplayName });
                }
            }
            return new GetFriendsListResult { Friends = friends };
        }

        // ---- statistics and leaderboards ----

        internal static UpdateUserStatisticsResult UpdateUserStatistics(string caller, Dictionary<string, int> statistics)
        {
            ServerAccount account = Account(caller);
            if (statistics == null)
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "UserStatistics is missing");
            }
            foreach (KeyValuePair<string, int> pair in statistics)
            {
                // Each sent value simply replaces the stored one. PlayFab combines it with the
                // existing value by the aggregation method set for that statistic, such as Max or
                // Sum.
                account.Statistics[pair.Key] = pair.Value;
            }
            Save();
            return new UpdateUserStatisticsResult();
        }

        // Rows by value, highest first (ties by PlayFabId), positions from 0. Friends boards hold the caller and the caller's friends.
        // Around a player: a window of the asked size with that player (counted at 0 if it has no value) near its middle.
        internal static List<PlayerLeaderboardEntry> Leaderboard(string caller, string statistic, bool friendsOnly, int startPosition, string aroundPlayFabId, int? maxResults)
        {
            ServerAccount account = Account(caller);
            if (string.IsNullOrEmpty(statistic))
            {
                throw new PlayFabServerException(PlayFabErrorCode.InvalidParams, "StatisticName is missing");
            }
            IEnumerable<ServerAccount> pool = friendsOnly
                ? new[] { account }.Concat(account.Friends.Where(id => Data.Accounts.ContainsKey(id)).Select(id => Data.Accounts[id]))
                : Data.Accounts.Values;
            ServerAccount around = aroundPlayFabId == null ? null : Account(aroundPlayFabId);
            List<PlayerLeaderboardEntry> rows = Ranked(pool.Where(a => a.Statistics.ContainsKey(statistic) || a == around), statistic);
            int count = Math.Min(maxResults ?? 10, 100);
            int start = Math.Max(0, startPosition);
            if (around != null)
            {
                int index = rows.FindIndex(r => r.PlayFabId == around.PlayFabId);
                start = Math.Max(0, Math.Min(index - count / 2, rows.Count - count));
            }
            return rows.Skip(start).Take(Math.Max(0, count)).ToList();
        }

        internal static List<PlayerLeaderboardEntry> Ranked(IEnumerable<ServerAccount> accounts, string statistic)
        {
            List<PlayerLeaderboardEntry> rows = accounts
                .Distinct()
                .Select(a => new PlayerLeaderboardEntry { PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, StatValue = a.Statistics.ContainsKey(statistic) ? a.Statistics[statistic] : 0 })
                .OrderByDescending(r => r.StatValue)
                .ThenBy(r => r.PlayFabId, StringComparer.Ordinal)
                .ToList();
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Position = i;
            }
            return rows;
        }
    }
}
