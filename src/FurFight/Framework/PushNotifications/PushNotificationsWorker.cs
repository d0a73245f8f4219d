/*
 * Handles Android push notifications through the PlayFab GCM plugin and sends invitation and
 * notification requests as PlayFab CloudScript calls. Awake keeps the object across scene loads
 * and hooks the plugin's static callbacks. When the plugin reports ready, it asks for a token; the
 * token is stored and then registered with PlayFab for this device. Outgoing requests all go
 * through ExecuteCloudScript, whose result or error raises Completed. An incoming push only makes
 * PushNotificationsCache query the server again.
 */
using System;

using FurFight.Framework.Data;
using FurFight.Framework.Data.PushNotificationsData;
using FurFight.Framework.Services;
using FurFight.Framework.Server.Helpers;
using FurFight.Framework.Managers;
using FurFight.Framework.PushNotifications;

using UnityEngine;
using UnityEngine.Events;

using PlayFab;
using PlayFab.ClientModels;

namespace FurFight.Framework.PushNotifications
{
	public sealed class PushNotificationsWorker : MonoBehaviour, IPushNotifications
	{
		/// <summary>
		/// Raised with true after any CloudScript call succeeds and with false after any PlayFab
		/// error, including a failed device registration. It does not say which request finished,
		/// and the empty initial handler lets it be raised without a null check.
		/// </summary>
		public event Action<bool> Completed = delegate (bool a) {};

		/// <summary>
		/// Static so the static GCM callbacks can store the token for RegisterForPushNotification
		/// to read later.
		/// </summary>
		private static string pushToken = String.Empty;
		private static IPushNotifications instance = null;
		private string userName = String.Empty;
		[SerializeField] private bool routeToNotificationBar;

        private bool isRegisteredForPush = false;

        private PushNotificationsReceiver notificationsReceiver;

		/// <summary>
		/// Created on first access and reused afterwards, so every caller shares one receiver.
		/// </summary>
		IPushNotificationsReceiver IPushNotifications.NotificationsReceiver {
			get {
				if (notificationsReceiver == null) {
					notificationsReceiver = new PushNotificationsReceiver();
				}

				return notificationsReceiver;
			}
		}

		/// <summary>
		/// Starts the Android plugin with the Google project id and routing flag. The stored user
		/// name is later sent as the sender in SendNotification.
		/// </summary>
		void IPushNotifications.Init(string userId, string userName, string googleProjectId) {
			this.userName = userName;
			PlayFabAndroidPlugin.Init(googleProjectId);
			PlayFabAndroidPlugin.UpdateRouting(routeToNotificationBar);
        }

        void IPushNotifications.RegisterForPushNotifications() {
            UnityAction callback = delegate {
                this.isRegisteredForPush = true;
                Debug.LogError("Remote push notifications enabled!");
            };

            this.RegisterForPushNotification(callback);
        }

		 void IPushNotifications.InviteToPlay(PlayInvitationData invitaionData) {
			string receiverId = invitaionData.Receiverid;
			string senderName = invitaionData.SenderName;
			string roomName = invitaionData.RoomName;
			string senderId = invitaionData.SenderId;

			ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
			// The CloudScript function name is the enum member's name as text, so renaming a
			// PushNotificationsNames member changes which server function is called.
			request.FunctionName = PushNotificationsNames.inviteToPlay.ToString();
			// The anonymous object's property names become the parameter names the server function
			// reads, so they must match it.
			request.FunctionParameter = new { senderId = senderId, senderName = senderName, receiverId = receiverId, roomName = roomName };

			this.ExecuteCloudScript(request);
		}

		 void IPushNotifications.InviteFriend(FriendInvitationData invitaionData) {
            string friendId = invitaionData.FriendId;
            string senderName = invitaionData.SenderName;
			ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
			request.FunctionName = PushNotificationsNames.addToFriends.ToString();
			request.FunctionParameter = new { friendId = friendId, senderName = senderName };

			this.ExecuteCloudScript(request);
		}

		 void IPushNotifications.SendNotification(string receiverId, string notificationTitle, string notificationBody) {
			ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
			request.FunctionName = PushNotificationsNames.sendNotification.ToString();
			request.FunctionParameter = new { receiverId = receiverId, senderName = userName, notificationTitle = notificationTitle, notificationBody = notificationBody };

			this.ExecuteCloudScript(request);
		}

		/// <summary>
		/// Looks up the worker in the scene on first use and caches it. If none is found, the
		/// lookup is tried again on the next access.
		/// </summary>
		public static IPushNotifications Instance {
			get {
				if (instance == null) {
					instance = GameObject.FindObjectOfType<PushNotificationsWorker>();
				}
				return instance;
			}
		}

		private void Awake () {
			DontDestroyOnLoad(this.gameObject);
			this.Subscribe();
		}

		private void OnDestroy () {
			this.Unsubscribe();
		}

		public static void OnGCMReady (bool status) {
			if (status) {
                Debug.LogError("GCM Plugin Ready!");
				PlayFabGoogleCloudMessaging.GetToken();

			} else {
                Debug.LogError("An error occured and GCM is unavailable.");
			}
		}

		/// <summary>
		/// A non-empty error takes priority over any token, and a null token with no error does
		/// nothing. Registration goes through Instance because this method is static.
		/// </summary>
		public static void OnGCMRegistration (string token, string error) {
			if (!String.IsNullOrEmpty(error)) {
                Debug.LogError(String.Format("GCM Error: {0}", error));
            }else if (token != null) {
                Debug.LogError("GCM Token Received");
                pushToken = token;
                PushNotificationsWorker.Instance.RegisterForPushNotifications();
            }
		}

		/// <summary>
		/// The message text is not parsed; any non-empty message makes the cache fetch invitations
		/// from the server.
		/// </summary>
		public void OnPushReceived (string message) {
			if (!string.IsNullOrEmpty(message)) {
                PushNotificationsCache.CheckRemoteNotifications();
            }
		}
				
		/// <summary>
		/// The plugin's callbacks are static events, so OnDestroy must remove them or they keep
		/// pointing at a destroyed worker.
		/// </summary>
		private void Subscribe () {
			PlayFabGoogleCloudMessaging._RegistrationReadyCallback += OnGCMReady;
			PlayFabGoogleCloudMessaging._RegistrationCallback += OnGCMRegistration;
			PlayFabGoogleCloudMessaging._MessageCallback += OnPushReceived;
		}

		private void Unsubscribe () {
			PlayFabGoogleCloudMessaging._RegistrationReadyCallback -= OnGCMReady;
			PlayFabGoogleCloudMessaging._RegistrationCallback -= OnGCMRegistration;
			PlayFabGoogleCloudMessaging._MessageCallback -= OnPushReceived;
		}

        /// <summary>
        /// Without a stored token, the request is skipped and only logged, and the callback never
        /// runs.
        /// </summary>
        private void RegisterForPushNotification(UnityAction callback = null) {
            if (!string.IsNullOrEmpty(pushToken)) {

                // SendPushNotificationConfirmation set to false stops PlayFab from sending a
                // confirmation push on registration.
                var request = new AndroidDevicePushNotificationRegistrationRequest {
                    DeviceToken = pushToken,
                    SendPushNotificationConfirmation = false
                };

                PlayFabClientAPI.AndroidDevicePushNotificationRegistration(request, (result) => {
                    if (callback != null) {
                        callback();
                    }

                }, OnPlayFabError);
            } else {
                Debug.LogError("Push Token was null or empty: ");
            }
        }

		private void OnPlayFabError (PlayFabError error) {
            Debug.LogError (string.Format("Error {0}: {1}", error.Error, error.ErrorMessage));
			Completed (false);
		}

		private void OnResultGot (ExecuteCloudScriptResult result) {
            Debug.Log("Push notification received: " + result.FunctionName + " completed");
			Completed (true);
		}

		private void ExecuteCloudScript(ExecuteCloudScriptRequest request) {
			PlayFabClientAPI.ExecuteCloudScript(request, OnResultGot, OnPlayFabError);
		}
	}
}
