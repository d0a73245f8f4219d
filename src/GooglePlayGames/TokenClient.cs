/*
 * Token client contract: the email is either returned directly or delivered through a callback
 * with a status code. It also covers access and id token retrieval and setting a rationale.
 */
using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal interface TokenClient
    {
        void SetRationale(string rationale);

        string GetEmail();

        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
    }
}
