// Stand-in for PlayFab's Android push plugin (PlayFabAndroidPlugin, PlayFabGoogleCloudMessaging): token and pushes come from the in-process server.
using System;
using PlayFab.Internal;
using UnityEngine;

namespace PlayFab
{
    public static class PlayFabAndroidPlugin
    {
        internal static bool Initialized;
        internal static bool RouteToNotificationBar;

        // Registration is ready on the next frame; from then on pushes for this device's account are polled every frame.
        public static void Init(string senderId)
        {
            Debug.Log("PlayFab push plugin: init, sender " + senderId);
            Initialized = true;
            PlayFabGoogleCloudMessaging.StartPolling();
            Engine.Post(() => PlayFabGoogleCloudMessaging.RaiseReady(true));
        }

        public static void UpdateRouting(bool routeToNotificationBar)
        {
            RouteToNotificationBar = routeToNotificationBar;
        }
    }

    public static class PlayFabGoogleCloudMessaging
    {
        public static event Action<bool> _RegistrationReadyCallback;
        public static event Action<string, string> _RegistrationCallback;
        public static event Action<string> _MessageCallback;

        // The token handed out by GetToken; pushes reach this process once the logged-in account registered it.
        internal static string Token;
        private static bool polling;

        public static void GetToken()
        {
            if (!PlayFabAndroidPlugin.Initialized)
            {
                Engine.Post(() => Raise(_RegistrationCallback, null, "Push plugin not initialized"));
                return;
            }
            Token = "gcm-token-" + SystemInfo.deviceUniqueIdentifier;
            string token = Token;
            Engine.Post(() => Raise(_RegistrationCallback, token, null));
        }

        internal static void RaiseReady(bool status)
        {
            Action<bool> handler = _RegistrationReadyCallback;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(status);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void StartPolling()
        {
            if (!polling)
            {
                polling = true;
                Engine.FrameStart += Poll;
            }
        }

        // One queued push a frame for the logged-in account, when this device's token is the one registered for it.
        private static void Poll()
        {
            string account = PlayFabClientAPI.SessionPlayFabId;
            if (!PlayFabAndroidPlugin.Initialized || Token == null || account == null)
            {
                return;
            }
            Action<string> handler = _MessageCallback;
            if (handler == null)
            {
                return;
            }
            string message = PlayFabServer.TakePush(account, Token);
            if (message == null)
            {
                return;
            }
            try
            {
                handler(message);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Raise(Action<string, string> handler, string token, string error)
        {
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(token, error);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
