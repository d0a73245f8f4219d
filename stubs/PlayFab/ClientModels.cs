// Stand-in for PlayFab's PlayFab.ClientModels: the request, result and model classes the game uses, with the members it uses.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
        public string OS { get; set; }
        public string AndroidDevice { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithCustomIDRequest
    {
        public string TitleId { get; set; }
        public string CustomId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    /// <summary>
    /// PlayFab's LoginResult also carries members such as LastLoginTime and InfoResultPayload,
    /// which this stub leaves out.
    /// </summary>
    public class LoginResult
    {
        public string PlayFabId { get; set; }
        public string SessionTicket { get; set; }
        public bool NewlyCreated { get; set; }
    }

    /// <summary>
    /// Empty in this stub; PlayFab's request can name an account by PlayFabId, Email, Username or
    /// TitleDisplayName, and with none of them set it returns the caller's own account.
    /// </summary>
    public class GetAccountInfoRequest
    {
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo { get; set; }
    }

    public class UserAccountInfo
    {
        public UserTitleInfo TitleInfo { get; set; }
    }

    public class UserTitleInfo
    {
        public string DisplayName { get; set; }
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName { get; set; }
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// Empty in this stub; PlayFab's request takes a Keys list to fetch only those entries, and
    /// without it all title data comes back.
    /// </summary>
    public class GetTitleDataRequest
    {
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data { get; set; }
    }

    public class UserDataRecord
    {
        public string Value { get; set; }
        public DateTime LastUpdated { get; set; }
    }

    public class GetUserDataRequest
    {
        public string PlayFabId { get; set; }
        public List<string> Keys { get; set; }
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data { get; set; }
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data { get; set; }
    }

    public class UpdateUserDataResult
    {
    }

    public class ItemInstance
    {
        public string ItemId { get; set; }
        public string ItemInstanceId { get; set; }
        public string ItemClass { get; set; }
        public string CatalogVersion { get; set; }
        public string DisplayName { get; set; }
        public DateTime? PurchaseDate { get; set; }
    }

    public class GetUserInventoryRequest
    {
    }

    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory { get; set; }
        public Dictionary<string, int> VirtualCurrency { get; set; }
    }

    public class CatalogItem
    {
        public string ItemId { get; set; }
        public string ItemClass { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public List<string> Tags { get; set; }
        public Dictionary<string, uint> VirtualCurrencyPrices { get; set; }
    }

    public class GetCatalogItemsRequest
    {
        public string CatalogVersion { get; set; }
    }

    public class GetCatalogItemsResult
    {
        public List<CatalogItem> Catalog { get; set; }
    }

    public class StoreItem
    {
        public string ItemId { get; set; }
        public Dictionary<string, uint> VirtualCurrencyPrices { get; set; }
    }

    public class GetStoreItemsRequest
    {
        public string CatalogVersion { get; set; }
        public string StoreId { get; set; }
    }

    public class GetStoreItemsResult
    {
        public List<StoreItem> Store { get; set; }
    }

    public class PurchaseItemRequest
    {
        public string ItemId { get; set; }
        public string VirtualCurrency { get; set; }
        public int Price { get; set; }
    }

    /// <summary>
    /// Empty in this stub, unlike PlayFab, whose result lists the granted items in Items.
    /// </summary>
    public class PurchaseItemResult
    {
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName { get; set; }
        public object FunctionParameter { get; set; }
    }

    /// <summary>
    /// PlayFab's result also carries Logs, the execution time and request counters, which this stub
    /// leaves out.
    /// </summary>
    public class ExecuteCloudScriptResult
    {
        public string FunctionName { get; set; }
        // A JSON object (its ToString() is the JSON text) or, for getServerTime, a plain string.
        public object FunctionResult { get; set; }
        public ScriptExecutionError Error { get; set; }
    }

    public class ScriptExecutionError
    {
        public string Error { get; set; }
        public string Message { get; set; }
    }

    public class AddFriendRequest
    {
        public string FriendPlayFabId { get; set; }
        public string FriendTitleDisplayName { get; set; }
    }

    public class AddFriendResult
    {
        public bool Created { get; set; }
    }

    public class RemoveFriendRequest
    {
        public string FriendPlayFabId { get; set; }
    }

    public class RemoveFriendResult
    {
    }

    public class FriendInfo
    {
        public string FriendPlayFabId { get; set; }
        public string TitleDisplayName { get; set; }
    }

    /// <summary>
    /// Empty in this stub; PlayFab's request has flags such as IncludeFacebookFriends and
    /// IncludeSteamFriends.
    /// </summary>
    public class GetFriendsListRequest
    {
    }

    public class GetFriendsListResult
    {
        public List<FriendInfo> Friends { get; set; }
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId { get; set; }
        public string DisplayName { get; set; }
        public int Position { get; set; }
        public int StatValue { get; set; }
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName { get; set; }
        public int StartPosition { get; set; }
        public int? MaxResultsCount { get; set; }
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard { get; set; }
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string PlayFabId { get; set; }
        public string StatisticName { get; set; }
        public int? MaxResultsCount { get; set; }
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard { get; set; }
    }

    public class GetFriendLeaderboardRequest
    {
        public string StatisticName { get; set; }
        public int StartPosition { get; set; }
        public int? MaxResultsCount { get; set; }
    }

    public class GetFriendLeaderboardAroundPlayerRequest
    {
        public string PlayFabId { get; set; }
        public string StatisticName { get; set; }
        public int? MaxResultsCount { get; set; }
    }

    public class GetFriendLeaderboardAroundPlayerResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard { get; set; }
    }

    public class UpdateUserStatisticsRequest
    {
        public Dictionary<string, int> UserStatistics { get; set; }
    }

    public class UpdateUserStatisticsResult
    {
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken { get; set; }
    }

    public class LinkFacebookAccountResult
    {
    }

    public class AndroidDevicePushNotificationRegistrationRequest
    {
        public string DeviceToken { get; set; }
        public bool? SendPushNotificationConfirmation { get; set; }
    }

    public class AndroidDevicePushNotificationRegistrationResult
    {
    }
}
