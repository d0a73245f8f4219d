// Stand-in test access to the in-process PlayFab backend: where its files are, its state as JSON, and a reset.
using UnityEngine;

namespace PlayFab.Internal
{
    public static class PlayFabServerState
    {
        // <Application.persistentDataPath>/PlayFabServer.json, or the file FURFIGHT_SERVER names
        public static string FilePath
        {
            get { return PlayFabServer.StatePath; }
        }

        // <AppContext.BaseDirectory>/PlayFab/Seed.json
        public static string SeedPath
        {
            get { return PlayFabServer.SeedPath; }
        }

        // The account this process is logged in as, or null.
        public static string LoggedInPlayFabId
        {
            get { return PlayFabClientAPI.SessionPlayFabId; }
        }

        // The whole server state (accounts, logins, cheater reports) as indented JSON.
        public static string ToJson()
        {
            return PlayFabServer.StateJson();
        }

        // Forgets the login, the push plugin's state and the loaded state and seed; the next request reads the files again.
        public static void Reset()
        {
            PlayFabServer.Forget();
            PlayFabClientAPI.SessionPlayFabId = null;
            PlayFabAndroidPlugin.Initialized = false;
            PlayFabGoogleCloudMessaging.Token = null;
        }
    }
}
