/*
 * Logs in to PlayFab with the Android device id, creating an account on first use. On success it
 * broadcasts the login result; for known errors it broadcasts a status text.
 */
using FurFight.Framework.EventSystem;

using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using FurFight.Framework.PushNotifications;

namespace FurFight.Framework.Server.Commands
{
    public sealed class LoginCommand : BaseServerCommand <LoginResult, PlayFabError>
    {
        public LoginCommand() {

        }

        public override void Execute() {
            EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Connecting...");


            // CreateAccount set to true gives an unknown device a new account instead of failing,
            // so each device stays tied to one account through its unique identifier.
            LoginWithAndroidDeviceIDRequest requestAndroid = new LoginWithAndroidDeviceIDRequest {
                AndroidDeviceId = SystemInfo.deviceUniqueIdentifier,
                OS = SystemInfo.operatingSystem,
                AndroidDevice = SystemInfo.deviceModel,
                CreateAccount = true
            };

            PlayFabClientAPI.LoginWithAndroidDeviceID(requestAndroid, OnLoginReply, OnLoginError);
        }

        private void OnLoginReply (LoginResult result) {
            EventHolder.Dispatcher.Broadcast<LoginResult>(GlobalEvents.PlayfabLoggedIn, result);
        }

        private void OnLoginError(PlayFabError error) {
			// Only these four codes produce a status message. Any other error code passes
			// silently, and neither OnComplete nor OnFailed is called.
			switch (error.Error) {
			case PlayFabErrorCode.InvalidParams:
				EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Invalid parameters");
				break;
			case PlayFabErrorCode.AccountNotFound:
				EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Account not found");
				break;
			case PlayFabErrorCode.AccountBanned:
				EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Account banned");
				break;
			case PlayFabErrorCode.InvalidTitleId:
				EventHolder.Dispatcher.Broadcast<string>(GlobalEvents.ConnectionStatusChanged, "Error");
				break;
			}

        }
    }
}
