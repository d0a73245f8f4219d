/*
 * Facebook platform contract covering initialization, login and logout, friend and user lists,
 * profile icons, sharing and invitations. Results come back through callbacks rather than return
 * values. Every error-callback parameter defaults to null, and Share and SendInvite also let their
 * success callbacks default to null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FurFight.Framework.Social.Facebook
{
    public interface IFacebookPlatform
    {
        bool IsLoggedIn { get; }
        string AccessToken { get; }

        void Init(Action onComplete);
        
        void Login(Action<string> onComplete, Action<SocialErrorResult> onError = null);
        void Logout();

        void AppFriends(Action<IEnumerable<IFacebookProfile>> onComplete, Action<SocialErrorResult> onError = null);
        void AppUsers(Action<IEnumerable<IFacebookProfile>> onComplete, Action<SocialErrorResult> onError = null);

        void GetUserIcon(string facebookId, Action<Texture2D> onComplete, Action<SocialErrorResult> onError = null);

        void Share(FacebookShareData data, Action onComplete = null, Action<SocialErrorResult> onError = null);
        void SendInvite(FacebookInvitationData data, Action<IEnumerable<double>> onComplete = null, Action<SocialErrorResult> onError = null);
    }
}
