/*
 * Internal platform client contract: it creates a platform configuration and token clients. It
 * also fetches player stats for a native API client pointer, answering through a callback with a
 * status code.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration
        CreatePlatformConfiguration();

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        TokenClient CreateTokenClient(string playerId, bool reset);
    }
}
