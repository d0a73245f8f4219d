/*
 * Wraps the Facebook Unity SDK for the game: initialization, login, logout, profile pictures, app
 * requests, friend and user lists, and photo sharing. Two flags, initialized and
 * inInitislizationProcess, hold the shared state, and Init has to finish before Login or anything
 * else will proceed. Most calls first pass CheckValidity, which needs both initialization and a
 * logged-in SDK session. Results arrive asynchronously through the SDK's callbacks and are
 * forwarded to the caller's onComplete. Failures reach the caller's onError as a
 * SocialErrorResult, and each failure is also logged with a "FacebookPlatform:" prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;

namespace FurFight.Framework.Social.Facebook
{
    public sealed class FacebookPlatform : IFacebookPlatform
    {
        #region FIELDS

        private const string PostMyScoreRequest = "/me/scores";

        /// <summary>
        /// Graph path for the current user's id and name; UserProfile parses the response with
        /// FacebookUtil.DeserializeUserProfile.
        /// </summary>
        private const string ProfileRequest = "/me?fields=id,name";

        private const string GetLeadeboardRequest = "app/scores?fields=score,user";

        /// <summary>
        /// Graph path for the user's friends with their installed flag; AppFriends parses the
        /// response with FacebookUtil.DeserializeAppFriends.
        /// </summary>
        private const string FriendsRequest = "/me/friends?fields=id,name,installed";

        private const string ScoreField = "score";

        /// <summary>
        /// Requested picture width in GetUserIcon; together with PictureHeight this asks for 150 by
        /// 150.
        /// </summary>
        private const int PictureWidth = 150;

        private const int PictureHeight = 150;

        /// <summary>
        /// Becomes true only inside FB.Init's callback and is never reset; Login and CheckValidity
        /// refuse to work while it is false.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// True from the FB.Init call until its callback; Init calls made during that window return
        /// at once.
        /// </summary>
        private bool inInitislizationProcess = false;

        /// <summary>
        /// Requested by the first step of Login.
        /// </summary>
        private readonly IEnumerable<string> LoginReadPermissions = new[] { "email", "user_friends", "user_about_me" };

        /// <summary>
        /// Requested by the second step of Login, after the read login succeeds.
        /// </summary>
        private readonly IEnumerable<string> LoginPubishPermissions = new[] { "publish_actions" };

        #endregion


        #region IFacebookPlatform IMPLEMENTATION

        /// <summary>
        /// A repeat call after success runs onComplete at once. A call made while initialization is
        /// running returns without running its onComplete; only the callback of the call that
        /// started FB.Init runs when it finishes.
        /// </summary>
        void IFacebookPlatform.Init(Action onComplete)
        {
            // already initialized
            if (initialized)
            {
                Debug.Log("FacebookPlatform: already initialized");
                onComplete();
                return;
            }

            // another in initilization process
            if (inInitislizationProcess)
            {
                // just exit
                return;
            }

            Debug.Log("FacebookPlatform: initialization started");
            inInitislizationProcess = true;
            // The flags are updated before onComplete, so onComplete can call Login straight away
            // and pass the initialized check.
            FB.Init(() =>
            {
                Debug.Log("FacebookPlatform: initialized successfully");
                initialized = true;
                inInitislizationProcess = false;
                onComplete();
            });
        }

        bool IFacebookPlatform.IsLoggedIn
        {
            // Reads the SDK's session state directly, so it does not depend on the initialized
            // flag.
            get { return FB.IsLoggedIn; }
        }

		/// <summary>
		/// The logged-in user's access token, the one Login passes on; null while logged out.
		/// </summary>
		string IFacebookPlatform.AccessToken
		{
			get { return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.TokenString : null; }
		}

        /// <summary>
        /// Without initialization this fails at once. If already logged in, it completes with the
        /// current user token.
        /// </summary>
        void IFacebookPlatform.Login(Action<string> onComplete, Action<SocialErrorResult> onError)
        {
            Debug.Log("FacebookPlatform: try login...");

            // check for initialization
            if (!initialized)
            {
                Debug.LogWarning("FacebookPlatform: isn't initialized!");
                onError(new SocialErrorResult("Facebook isn't initialized!"));
                return;
            }

            // The token comes from the SDK's current session, the same source as the AccessToken
            // property.
            if (FB.IsLoggedIn)
            {
                Debug.Log("FacebookPlatform: already logined!");
                onComplete(AccessToken.CurrentAccessToken.TokenString);
                return;
            }

            // The publish login starts only once the read login has succeeded, and only its result
            // calls onComplete; either failure calls onError once.
            FB.LogInWithReadPermissions(LoginReadPermissions, result =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    Debug.Log("FacebookPlatform: LogInWithReadPermissions!");

                    FB.LogInWithPublishPermissions(LoginPubishPermissions, publishResult =>
                    {
                        if (string.IsNullOrEmpty(publishResult.Error))
                        {
                            Debug.Log("FacebookPlatform: LogInWithPublishPermissions!");
                            // The caller gets the token returned by the publish login, not the one
                            // from the read login.
                            onComplete(publishResult.AccessToken.TokenString);
                        }
                        else
                        {
                            Debug.LogWarning(string.Format("FacebookPlatform: login failed due to '{0}'!", publishResult.Error));
                            onError(new SocialErrorResult(publishResult.Error));
                        }
                    });
                }
                else
                {
                    Debug.LogWarning(string.Format("FacebookPlatform: login failed due to '{0}'!", result.Error));
                    onError(new SocialErrorResult(result.Error));
                }
            });
        }

        /// <summary>
        /// When uninitialized or logged out, CheckValidity logs a warning and nothing else happens.
        /// </summary>
        void IFacebookPlatform.Logout()
        {
            if (!CheckValidity())
            {
                return;
            }

            FB.LogOut();
            Debug.Log("FacebookPlatform: logout.");
        }

        /// <summary>
        /// Validity is checked before the id, so a logged-out call with an empty id reports the
        /// validity error.
        /// </summary>
        void IFacebookPlatform.GetUserIcon(string facebookId, Action<Texture2D> onComplete, Action<SocialErrorResult> onError)
        {
            Debug.Log(string.Format("FacebookPlatform: try get icon for '{0}'...", facebookId));

            if (!CheckValidity())
            {
                var errorText = string.Format("Failed get icon due to invalid validity!");
                Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                onError(new SocialErrorResult(errorText));
                return;
            }

            if (string.IsNullOrEmpty(facebookId))
            {
                var errorText = string.Format("Failed get icon due to invalid facebook id!");
                Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                onError(new SocialErrorResult(errorText));
                return;
            }

            // The result looks like "/{id}/picture?g&width=150&height=150". The uri check is always
            // true here.
            string query = string.Format("/{0}/picture", facebookId);
            string uri = "&width=" + PictureWidth;
            uri += "&height=" + PictureHeight;
            if (uri != string.Empty)
                query = query + "?g" + uri;

            // The request answers with the picture itself, which arrives as the result's Texture.
            FB.API(query, HttpMethod.GET, result =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    // The texture is passed on as the SDK produced it.
                    onComplete(result.Texture);
                }
                else
                {
                    var errorText = string.Format("Failed get icon due to {0}!", result.Error);
                    Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                    onError(new SocialErrorResult(errorText));
                }
            });
        }

        /// <summary>
        /// Failures before the request is sent, and failures inside the SDK callback, are both
        /// reported through onError.
        /// </summary>
        void IFacebookPlatform.SendInvite(FacebookInvitationData data, Action<IEnumerable<double>> onComplete, Action<SocialErrorResult> onError)
        {
            Debug.Log("FacebookPlatform: try to send invite...");

            if (!CheckValidity())
            {
                var errorText = string.Format("Failed send invite due to invalid validity!");
                Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                onError(new SocialErrorResult(errorText));
                return;
            }

            // invite for all friends
            if (data == null)
            {
                // A default FacebookInvitationData has an empty Message, Data and Title, and null
                // To, Filters, ExcludeIds and MaxRecipients.
                data = new FacebookInvitationData();
            }

            FB.AppRequest(data.Message, data.To, data.Filters, data.ExcludeIds,
                data.MaxRecipients, data.Data, data.Title, (result) =>
                {
                    // With a null result, neither onComplete nor onError runs.
                    if (result != null)
                    {
                        if (string.IsNullOrEmpty(result.Error))
                        {
                            // FacebookUtil parses the raw response. A null parse is reported as a
                            // parsing error, and IsSuccess false is reported as a cancellation. On
                            // success the caller receives the parsed ids as doubles.
                            var requestData = FacebookUtil.DeserializeFacebookInviteResponce(result.RawResult);
                            if (requestData != null)
                            {
                                if (requestData.IsSuccess)
                                {
                                    Debug.Log("FacebookPlatform: invite sent!");
                                    onComplete(requestData.Ids);
                                }
                                else
                                {
                                    // invite cancelled
                                    var errorText = string.Format("Invite cancelled!");
                                    Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                                    onError(new SocialErrorResult(errorText));
                                }
                            }
                            else
                            {
                                var errorText = string.Format("Failed send invite due to parsing data error!");
                                Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                                onError(new SocialErrorResult(errorText));
                            }

                        }
                        else
                        {
                            var errorText = string.Format("Failed send invite due to {0}!", result.Error);
                            Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                            onError(new SocialErrorResult(errorText));
                        }
                    }
                });
        }

        void IFacebookPlatform.AppFriends(Action<IEnumerable<IFacebookProfile>> onComplete, Action<SocialErrorResult> onError)
        {
            AppFriends(onComplete, onError);
        }

        /// <summary>
        /// Requests the friends first and the user's own profile only after they arrive, then
        /// appends the profile last. Example: 3 friends give a list of 4, with the user at the end.
        /// If the friends request fails, the profile is never requested.
        /// </summary>
        void IFacebookPlatform.AppUsers(Action<IEnumerable<IFacebookProfile>> onComplete, Action<SocialErrorResult> onError)
        {
            AppFriends(friends =>
            {
                UserProfile(profile =>
                {
                    var users = friends.ToList();
                    users.Add(profile);
                    onComplete(users);
                }, onError);
            }, onError);
        }

        /// <summary>
        /// Description is never sent.
        /// </summary>
        void IFacebookPlatform.Share(FacebookShareData data, Action onComplete, Action<SocialErrorResult> onError)
        {
            Debug.Log("FacebookPlatform: try to share...");

            // Both a failed validity check and a missing picture report the same message through
            // SendError.
            if (!CheckValidity() || data.Picture == null)
            {
                SendError("Failed share due to invalid validity or no picture!", onError);
                return;
            }

            // create image form data for sharing
            var foto = new WWWForm();
            // The picture is encoded as JPG and added as a binary form field named PictureName,
            // with PictureFullName as its file name.
            foto.AddBinaryData(data.PictureName, data.Picture.EncodeToJPG(), data.PictureFullName);

            // The form is posted to the user's photos; on success the caller receives no data.
            FB.API("me/photos", HttpMethod.POST, result =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    onComplete();
                }
                else
                {
                    onError(new SocialErrorResult(result.Error));
                }
                
            }, foto);
        }

        #endregion

        #region FIELDS AND PROPERTIES

        public bool Initialized
        {
            get { return initialized; }
        }

        public bool InInitislizationProcess
        {
            get { return inInitislizationProcess; }
        }

        #endregion


        #region HELPERS

        /// <summary>
        /// Returns true only when the initialized flag is set and the SDK reports a logged-in
        /// session, and logs which condition failed.
        /// </summary>
        private bool CheckValidity()
        {
            if (!initialized)
            {
                Debug.LogWarning("FacebookPlatform: isn't initialized!");
                return false;
            }

            if (!FB.IsLoggedIn)
            {
                Debug.LogWarning("FacebookPlatform: isn't loged in!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both a Graph error and an unparseable response go to onError; onComplete receives only a
        /// non-null profile.
        /// </summary>
        private void UserProfile(Action<IFacebookProfile> onComplete, Action<SocialErrorResult> onError)
        {
            Debug.Log("FacebookPlatform: try get user profile...");

            if (!CheckValidity())
            {
                var errorText = string.Format("Failed get user profile due to invalid validity!");
                Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                onError(new SocialErrorResult(errorText));
                return;
            }

            FB.API(ProfileRequest, HttpMethod.GET, result =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    var profile = FacebookUtil.DeserializeUserProfile(result.RawResult);
                    if (profile != null)
                    {
                        Debug.Log(string.Format("FacebookPlatform: user profile got {0}.", profile));
                        onComplete(profile);
                    }
                    else
                    {
                        var errorText = string.Format("Failed get user profile!");
                        Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                        onError(new SocialErrorResult(errorText));
                    }
                }
                else
                {
                    var errorText = string.Format("Failed get user profile due to {0}!", result.Error);
                    Debug.LogWarning(string.Format("FacebookPlatform: {0}!", errorText));
                    onError(new SocialErrorResult(errorText));
                }
            });
        }

        /// <summary>
        /// Serves AppFriends directly and acts as the first step of AppUsers.
        /// </summary>
        private void AppFriends(Action<IEnumerable<IFacebookProfile>> onComplete, Action<SocialErrorResult> onError)
        {
            Debug.Log("FacebookPlatform: try to get app friends...");

            if (!CheckValidity())
            {
                var errorText = string.Format("Failed get app friends due to invalid validity!");
                Debug.LogWarning(string.Format("FacebookPlatform: {0}", errorText));
                onError(new SocialErrorResult(errorText));
                return;
            }

            FB.API(FriendsRequest, HttpMethod.GET, result =>
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    Debug.Log("FacebookPlatform: got user friends from facebook.");
                    var friends = FacebookUtil.DeserializeAppFriends(result.RawResult);
                    // Entries whose IsUser is true are dropped, so the current user is left out
                    // and AppUsers adds them exactly once. Where and Cast are deferred, so the
                    // filter runs when the caller enumerates the result.
                    onComplete(friends.Where(f => !f.IsUser).Cast<IFacebookProfile>());
                }
                else
                {
                    var errorText = string.Format("FacebookPlatform: failed get user {0} friends due to {1}!", FB.ClientToken, result.Error);
                    Debug.LogWarning(errorText);
                    onError(new SocialErrorResult(errorText));
                }
            });
        }

        /// <summary>
        /// The log line carries the prefix, while the SocialErrorResult gets the bare message.
        /// </summary>
        private void SendError(string message, Action<SocialErrorResult> onError)
        {
            Debug.LogWarning(string.Format("FacebookPlatform: {0}", message));
            onError(new SocialErrorResult(message));
        }

        #endregion
    }
}
