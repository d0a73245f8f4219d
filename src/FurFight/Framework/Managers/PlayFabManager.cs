/*
 * Loads and caches the signed-in player's PlayFab data and wraps purchases and cloud-script chest
 * openings. The cached data is the inventory with virtual currency, friends, catalog, store
 * contents and rewarded achievement ids. GetUserData starts independent requests whose replies can
 * arrive in any order. Each reply handler stores its part and calls CheckAllDataReceived, which
 * broadcasts UserDataGot once every cache is non-null and every store in readyStores has arrived.
 * Successful purchases and chest scripts start an inventory refresh, and every refresh broadcasts
 * InventoryUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PlayFab;
using PlayFab.ClientModels;
using FurFight.Data;
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Social;
using FurFight.Framework.Services;

namespace FurFight.Framework.Managers
{
    public sealed class PlayFabManager : IService
    {
        /// <summary>
        /// Server-side cloud script function names called by ContainerDropTable and
        /// PurchaseChestWithGold; PlayFab looks the function up by this exact name.
        /// </summary>
        const string RANDOM_ITEM_CLOUD_SCRIPT = "getRandomResultTable";
        const string BUY_CHEST_GOLD_CLOUD_SCRIPT = "buyChestWithGold";

        /// <summary>
        /// Explicit implementation, so the value is reachable only through an IService reference;
        /// it returns PlayFabManager itself as the service type.
        /// </summary>
        Type IService.ServiceType { get { return typeof(PlayFabManager); } }

        /// <summary>
        /// Gets the friends names and ids.
        /// </summary>
        /// <value>The friend names and identifiers.</value>
        public IEnumerable<NameFlayFabIdPair> Friends { get; private set; }

        /// <summary>
        /// Gets the inventory.
        /// </summary>
        /// <value>The inventory.</value>
        public IEnumerable<ItemInstance> Inventory { get; private set; }

        /// <summary>
        /// Gets the catalog.
        /// </summary>
        /// <value>The catalog.</value>
        public IEnumerable<CatalogItem> Catalog { get; private set; }

        /// <summary>
        /// Gets the virtual currency.
        /// </summary>
        /// <value>The virtual currency.</value>
        public Dictionary<string, int> VirtualCurrency { get; private set; }
        
        /// <summary>
        /// Gets the stores.
        /// </summary>
        /// <value>The stores.</value>
        public Dictionary<string, IEnumerable<StoreItem>> Stores { get; private set; }
        /// <summary>
        /// Serves both as the list of stores GetStores requests and as per-store arrival flags. A
        /// flag turns true in GetStoreItems' success callback and is never set back to false, and
        /// CheckAllDataReceived waits until every flag is true. Adding a store id here adds both a
        /// request and a readiness requirement.
        /// </summary>
        private Dictionary<string, bool> readyStores = new Dictionary<string, bool>()
                                                       {
                                                           { GameConstants.SKINS_STORE_ID, false },
                                                           { GameConstants.HELMETS_STORE_ID, false },
                                                           { GameConstants.WEAPONS_STORE_ID, false },
                                                           { GameConstants.CHARACTER_STORE_ID, false },
                                                           { GameConstants.POWERUPS_STORE_ID, false },
                                                           { GameConstants.CHESTS_STORE_ID, false },
                                                       };

        /// <summary>
        /// Replaced with an empty list at the start of each UserInventory call and filled later by
        /// AwardedAchievement; it stays empty if the player data has no rewarded-achievements key.
        /// </summary>
        public IEnumerable<string> RewardedAchievements { get; private set; }

        public PlayFabManager()
        {
            // Each FriendsListChanged dispatch re-runs FriendsList, which replaces Friends and can
            // broadcast UserDataGot again once all other data is present.
            EventHolder.Dispatcher.AddListener(GlobalEvents.FriendsListChanged, FriendsList);
        }

        /// <summary>
        /// Fires four requests without waiting; completion is signalled by the UserDataGot
        /// broadcast, not by this method returning. UserInventory also starts the achievements
        /// request, which the readiness check does not wait for.
        /// </summary>
        public void GetUserData()
        {
            UserInventory();
            FriendsList();
            GetCatalogItems();
            GetStores();
        }

        public void PurchaseItem(string currencyCode, string itemId, int expectedPrice, Action onSuccess,
                                 Action onError)
        {
            var purchaseRequest = new PurchaseItemRequest
                                  {
                                      ItemId = itemId,
                                      VirtualCurrency = currencyCode,
                                      Price = expectedPrice
                                  };

            // Price and currency are sent as given; no local balance check is made before the
            // request.
            PlayFabClientAPI.PurchaseItem(purchaseRequest,
                                          result =>
                                          {
                                              // onSuccess waits for the refreshed inventory, so
                                              // callers see updated Inventory and VirtualCurrency.
                                              // The success message is broadcast at once, before
                                              // that refresh completes. If the refresh fails,
                                              // onSuccess is not called and the error is only
                                              // logged.
                                              UserInventory(onSuccess);
                                              EventHolder.Dispatcher.Broadcast(GlobalEvents.PuchaseResultGot,
                                                                               "Successfully purchased");
                                          },
                                          error =>
                                          {
                                              OnPlayfabError(error);
                                              // The regex adds a space before each capital letter
                                              // that is not at the start of a word, so
                                              // "InsufficientFunds" becomes "Insufficient Funds";
                                              // text that is already spaced is left unchanged.
                                              EventHolder.Dispatcher.Broadcast(GlobalEvents.PuchaseResultGot,
                                                                               Regex.Replace(error.ErrorMessage, @"(\B[A-Z])", " $1"));
                                              if (onError != null)
                                                  onError();
                                          });
        }

        /// <summary>
        /// Runs the drop-table script with an anonymous parameter object whose single property is
        /// named dropTableId, then parses the script's return value into DropTableData. onComplete
        /// and onError are invoked without null checks, so callers supply both. The inventory
        /// refresh only starts before onComplete runs, so Inventory may still hold the old items at
        /// that point.
        /// </summary>
        public void ContainerDropTable(string dropTableId, Action<DropTableData> onComplete, Action<string> onError)
        {
            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
                                                {
                                                    FunctionName = RANDOM_ITEM_CLOUD_SCRIPT,
                                                    FunctionParameter = new { dropTableId }
                                                },
                                                response =>
                                                {
                                                    // A missing or empty function result means the script
                                                    // returned nothing usable, which is reported separately
                                                    // from a result that fails to deserialize.
                                                    if (response.FunctionResult != null && !string.IsNullOrEmpty(response.FunctionResult.ToString()))
                                                    {
                                                        // The result's string form is deserialized; the
                                                        // as-cast gives null if the deserializer returns
                                                        // anything else, and that null is reported as a
                                                        // parsing error.
                                                        var dropTableData =
                                                            JsonSerializer.Deserialize(
                                                                                       typeof(DropTableData),
                                                                                       response.FunctionResult.ToString()) as
                                                            DropTableData;
                                                        if (dropTableData != null)
                                                        {
                                                            UserInventory();
                                                            onComplete(dropTableData);
                                                        }
                                                        else
                                                            onError("Drop table parsing error");
                                                    }
                                                    else
                                                        onError("No cloud script function result");
                                                },
                                                error => { onError(error.ErrorMessage); });
        }

        /// <summary>
        /// Follows the same checks and error messages as ContainerDropTable, but calls the
        /// gold-chest script without parameters and parses BuyChestWithGoldData.
        /// </summary>
        public void PurchaseChestWithGold(Action<BuyChestWithGoldData> onComplete, Action<string> onError)
        {
            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
                                                {
                                                    FunctionName = BUY_CHEST_GOLD_CLOUD_SCRIPT
                                                },
                                                response =>
                                                {
                                                    if (response.FunctionResult != null && !string.IsNullOrEmpty(response.FunctionResult.ToString()))
                                                    {
                                                        var buyChestWithGoldData =
                                                            JsonSerializer.Deserialize(
                                                                                       typeof(BuyChestWithGoldData),
                                                                                       response.FunctionResult.ToString()) as
                                                            BuyChestWithGoldData;
                                                        if (buyChestWithGoldData != null)
                                                        {
                                                            // This only starts the refresh; the new gold balance
                                                            // and items arrive later, with InventoryUpdated.
                                                            UserInventory();
                                                            onComplete(buyChestWithGoldData);
                                                        }
                                                        else
                                                            onError("Drop table parsing error");
                                                    }
                                                    else
                                                        onError("No cloud script function result");
                                                },
                                                error => { onError(error.ErrorMessage); });
        }

        /// <summary>
        /// Get Items and StartingCurrency that user have from PlayFab.
        /// </summary>
        public void UserInventory(Action onRefreshed = null)
        {
            // Cleared before the achievement request, so ids from an earlier refresh are not kept
            // if the new data lacks the key.
            RewardedAchievements = new List<string>();
            AwardedAchievement();
            var request = new GetUserInventoryRequest();
            PlayFabClientAPI.GetUserInventory(request,
                                              newInventory =>
                                              {
                                                  // Caching and broadcasting happen first, so
                                                  // onRefreshed sees the new Inventory and
                                                  // VirtualCurrency. On failure, only OnPlayfabError
                                                  // runs and onRefreshed is skipped.
                                                  OnPlayerInventoryReply(newInventory);
                                                  if (onRefreshed != null)
                                                      onRefreshed();
                                              },
                                              OnPlayfabError);
        }

        /// <summary>
        /// Get Friends list from PlayFab server.
        /// </summary>
        public void FriendsList()
        {
            var request = new GetFriendsListRequest();
            PlayFabClientAPI.GetFriendsList(request, OnFriendsListReply, OnPlayfabError);
        }

        /// <summary>
        /// Get full list of catalog items from PlayFab.
        /// </summary>
        private void GetCatalogItems()
        {
            // Catalog and store requests name the same catalog version; changing one alone would
            // fetch store entries from a different version than Catalog.
            var request = new GetCatalogItemsRequest
                          {
                              CatalogVersion = "Fur Fight Assets"
                          };
            PlayFabClientAPI.GetCatalogItems(request, OnCatalogItemsReply, OnPlayfabError);
        }

        /// <summary>
        /// Get list of stores items from PlayFab.
        /// </summary>
        private void GetStores()
        {
            // Sends one request per readyStores key, all in flight together; replies fill Stores
            // in arrival order.
            foreach (var store in readyStores)
            {
                GetStoreItems(store.Key);
            }
        }

        /// <summary>
        /// Get list of specific store items from PlayFab.
        /// </summary>
        private void GetStoreItems(string storeId)
        {
            var request = new GetStoreItemsRequest
                          {
                              CatalogVersion = "Fur Fight Assets",
                              StoreId = storeId
                          };
            PlayFabClientAPI.GetStoreItems(request,
                                           result =>
                                           {
                                               // The first store reply creates Stores, so it stays
                                               // null until at least one store arrives. Add throws
                                               // on a store id already present, so each store is
                                               // fetched once per manager.
                                               if (Stores == null)
                                                   Stores = new Dictionary<string, IEnumerable<StoreItem>>();
                                               Stores.Add(storeId, result.Store);
                                               readyStores[storeId] = true;
                                               CheckAllDataReceived();
                                           },
                                           OnPlayfabError);
        }

        /// <summary>
        /// Checks if all data received from playfab server
        /// </summary>
        private void CheckAllDataReceived()
        {
            // Replies can arrive in any order, and whichever completes the set triggers the
            // broadcast. After that, every later inventory, friends, catalog or store reply that
            // calls this passes all checks and broadcasts UserDataGot again.
            if (Inventory == null)
                return;

            if (Friends == null)
                return;

            if (Catalog == null)
                return;

            if (Stores == null)
                return;

            if (readyStores.Any(s => !s.Value))
                return;

            EventHolder.Dispatcher.Broadcast(GlobalEvents.UserDataGot);
        }

        /// <summary>
        /// Handles catalog items and puts them to local cache
        /// </summary>
        /// <param name="result">Response result</param>
        private void OnCatalogItemsReply(GetCatalogItemsResult result)
        {
            Catalog = result.Catalog;

            CheckAllDataReceived();
        }

        private void OnPlayerInventoryReply(GetUserInventoryResult result)
        {
            // Both caches are replaced wholesale with the server's data, not merged.
            Inventory = result.Inventory;
            VirtualCurrency = result.VirtualCurrency;

            // This check runs before InventoryUpdated is broadcast, so an inventory reply that
            // completes the set sends UserDataGot first.
            CheckAllDataReceived();

            EventHolder.Dispatcher.Broadcast(GlobalEvents.InventoryUpdated);
        }

        /// <summary>
        /// Handles the list of friend names and ids and puts them to local cache
        /// </summary>
        /// <param name="result">Response result</param>
        private void OnFriendsListReply(GetFriendsListResult result)
        {
            // Friends without a title display name or PlayFab id are dropped. Any non-null list,
            // even an empty one, satisfies the readiness check.
            var friendNamesIdPairs = new List<NameFlayFabIdPair>();
            result.Friends.ForEach(friend =>
                                   {
                                       if (!string.IsNullOrEmpty(friend.TitleDisplayName) &&
                                           !string.IsNullOrEmpty(friend.FriendPlayFabId))
                                           friendNamesIdPairs.Add(
                                               new NameFlayFabIdPair
                                               {
                                                   Name = friend.TitleDisplayName,
                                                   PlayFabId = friend.FriendPlayFabId
                                               });
                                   });
            Friends = friendNamesIdPairs;

            CheckAllDataReceived();
        }

        /// <summary>
        /// Reads the user data of the id in DataHelper.GlobalData.PlayFabId, so that id must be set
        /// first. Only the rewarded-achievements key is used: its value is a JSON string parsed
        /// into RewardedAchievementsData, whose Ids replace RewardedAchievements. Errors are only
        /// logged, which leaves the list UserInventory emptied.
        /// </summary>
        public void AwardedAchievement()
        {
            var dataRequest = new GetUserDataRequest
                              {
                                  PlayFabId = DataHelper.GlobalData.PlayFabId,
                                  Keys = null
                              };
            PlayFabClientAPI.GetUserData(dataRequest,
                                         result =>
                                         {
                                             if (result.Data != null && result.Data.Any())
                                             {
                                                 foreach (var keyValuePair in result.Data)
                                                 {
                                                     if (keyValuePair.Key == GameConstants.REWARDED_ACHIEVEMENTS_KEY)
                                                     {
                                                         RewardedAchievements =
                                                             (JsonSerializer.Deserialize(
                                                                                         typeof(
                                                                                             RewardedAchievementsData),
                                                                                         keyValuePair.Value.Value) as
                                                              RewardedAchievementsData).Ids;
                                                     }
                                                 }
                                             }
                                         },
                                         error => { UnityEngine.Debug.LogError(error.ErrorMessage); });
        }

        /// <summary>
        /// Failures are only logged here, so a failed request leaves its cache or store flag unset
        /// and UserDataGot is not broadcast.
        /// </summary>
        private void OnPlayfabError(PlayFabError error)
        {
            UnityEngine.Debug.LogError(error.ErrorMessage);
        }
    }
}
