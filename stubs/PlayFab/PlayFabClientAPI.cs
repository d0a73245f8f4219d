// Stand-in for PlayFab's PlayFabClientAPI: each call is served by the in-process server and answered on a later frame.
using System;
using PlayFab.ClientModels;
using PlayFab.Internal;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// Every method here drops its customData argument, whereas PlayFab's SDK hands that object
    /// back on the result or error it passes to the callbacks.
    /// </summary>
    public static class PlayFabClientAPI
    {
        // The account logged in by this process; set when the login reply arrives.
        internal static string SessionPlayFabId;

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            // The Android device login passes no title id, so request.TitleId is ignored and
            // PlayFabSettings.TitleId is always used, whereas PlayFab's SDK uses the request's
            // title id when it is set and falls back to the settings only otherwise.
            Login(null, "AndroidDevice", request.AndroidDeviceId, request.CreateAccount ?? false, resultCallback, errorCallback);
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Login(request.TitleId, "Custom", request.CustomId, request.CreateAccount ?? false, resultCallback, errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.GetAccountInfo(id), resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.UpdateDisplayName(id, request.DisplayName), resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.GetTitleData(), resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.GetUserData(id, request.PlayFabId, request.Keys), resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.UpdateUserData(id, request.Data), resultCallback, errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.GetUserInventory(id), resultCallback, errorCallback);
        }

        public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.GetCatalogItems(request.CatalogVersion), resultCallback, errorCallback);
        }

        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.GetStoreItems(request.CatalogVersion, request.StoreId), resultCallback, errorCallback);
        }

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.PurchaseItem(id, request.ItemId, request.VirtualCurrency, request.Price), resultCallback, errorCallback);
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.ExecuteCloudScript(id, request.FunctionName, request.FunctionParameter), resultCallback, errorCallback);
        }

        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.AddFriend(id, request.FriendPlayFabId, request.FriendTitleDisplayName), resultCallback, errorCallback);
        }

        public static void RemoveFriend(RemoveFriendRequest request, Action<RemoveFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.RemoveFriend(id, request.FriendPlayFabId), resultCallback, errorCallback);
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.GetFriendsList(id), resultCallback, errorCallback);
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => new GetLeaderboardResult { Leaderboard = PlayFabServer.Leaderboard(id, request.StatisticName, false, request.StartPosition, null, request.MaxResultsCount) }, resultCallback, errorCallback);
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => new GetLeaderboardAroundPlayerResult { Leaderboard = PlayFabServer.Leaderboard(id, request.StatisticName, false, 0, request.PlayFabId ?? id, request.MaxResultsCount) }, resultCallback, errorCallback);
        }

        public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => new GetLeaderboardResult { Leaderboard = PlayFabServer.Leaderboard(id, request.StatisticName, true, request.StartPosition, null, request.MaxResultsCount) }, resultCallback, errorCallback);
        }

        public static void GetFriendLeaderboardAroundPlayer(GetFriendLeaderboardAroundPlayerRequest request, Action<GetFriendLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => new GetFriendLeaderboardAroundPlayerResult { Leaderboard = PlayFabServer.Leaderboard(id, request.StatisticName, true, 0, request.PlayFabId ?? id, request.MaxResultsCount) }, resultCallback, errorCallback);
        }

        public static void UpdateUserStatistics(UpdateUserStatisticsRequest request, Action<UpdateUserStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.UpdateUserStatistics(id, request.UserStatistics), resultCallback, errorCallback);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.LinkFacebookAccount(id, request.AccessToken), resultCallback, errorCallback);
        }

        public static void AndroidDevicePushNotificationRegistration(AndroidDevicePushNotificationRegistrationRequest request, Action<AndroidDevicePushNotificationRegistrationResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Call(id => PlayFabServer.RegisterPush(id, request.DeviceToken, request.SendPushNotificationConfirmation ?? false), resultCallback, errorCallback);
        }

        private static void Login(string titleId, string kind, string loginId, bool createAccount, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(titleId))
            {
                titleId = PlayFabSettings.TitleId;
            }
            Func<string, LoginResult> work = id =>
            {
                if (string.IsNullOrEmpty(titleId))
                {
                    throw new PlayFabServerException(PlayFabErrorCode.InvalidTitleId, "PlayFabSettings.TitleId is not set");
                }
                return PlayFabServer.Login(kind, loginId, createAccount);
            };
            Serve(false, work, result => SessionPlayFabId = result.PlayFabId, resultCallback, errorCallback);
        }

        private static void Call<TResult>(Func<string, TResult> work, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Serve(true, work, null, resultCallback, errorCallback);
        }

        // The server does the work now; the reply (result or error) reaches the callbacks at the start of the next frame.
        private static void Serve<TResult>(bool needsLogin, Func<string, TResult> work, Action<TResult> onArrival, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TResult result = default(TResult);
            PlayFabError error = null;
            if (needsLogin && SessionPlayFabId == null)
            {
                error = new PlayFabError(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
            }
            else
            {
                try
                {
                    result = PlayFabServer.Serve(() => work(SessionPlayFabId));
                }
                catch (PlayFabServerException e)
                {
                    error = new PlayFabError(e.Code, e.Message);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    error = new PlayFabError(PlayFabErrorCode.Unknown, e.Message);
                }
            }
            Engine.Post(() =>
            {
                try
                {
                    if (error != null)
                    {
                        if (errorCallback != null)
                        {
                            errorCallback(error);
                        }
                        return;
                    }
                    if (onArrival != null)
                    {
                        onArrival(result);
                    }
                    if (resultCallback != null)
                    {
                        resultCallback(result);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }
    }
}
