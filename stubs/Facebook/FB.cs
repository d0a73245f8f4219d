// Stand-in for the Facebook Unity SDK's Facebook.Unity.FB: init, login (kept on the device), graph calls and app requests answered from a local profile.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET, POST, DELETE
    }

    // The signed-in user is the setting FURFIGHT_FACEBOOK_USER (default "Local Player"); the optional
    // FURFIGHT_FACEBOOK_FRIENDS (names, comma-separated) are that user's friends who have the game.
    // Every answer arrives on a later frame. The login is kept in <persistentDataPath>/Facebook.json,
    // and Init restores it.
    public static class FB
    {
        private static int requestCount;

        private static string LoginFile
        {
            get { return Path.Combine(Application.persistentDataPath, "Facebook.json"); }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        // The app's client token (an app setting, not the user's access token).
        public static string ClientToken
        {
            // A fixed string here, where the SDK returns the client token set in the project's
            // Facebook settings.
            get { return "local-app-client-token"; }
        }

        /// <summary>
        /// onHideUnity is never called here; the SDK calls it when a Facebook dialog hides or shows
        /// the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            Engine.Post(() =>
            {
                IsInitialized = true;
                if (File.Exists(LoginFile))
                {
                    var saved = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(LoginFile));
                    var expires = new DateTime(1970, 1, 1).AddSeconds((long)saved["expiration_timestamp"]);
                    AccessToken.CurrentAccessToken = new AccessToken((string)saved["access_token"], (string)saved["user_id"], expires, ((string)saved["permissions"]).Split(','));
                }
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // No login dialog is shown and the result is never cancelled; the SDK opens Facebook's
            // login, where the user can decline or grant fewer permissions. Read and publish
            // logins are handled alike here, with every asked permission granted.
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(LoginFile);
        }

        /// <summary>
        /// formData is ignored, and only the requests Answer knows get a result while others get an
        /// error; the SDK sends the form and passes any path to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            var result = Answer(query ?? string.Empty, method);
            Reply(callback, result);
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // message, filters, data and title are not used, and the request id is made up
            // locally; the SDK sends them with the request and gets its id from Facebook.
            var result = new FBResult();
            if (!IsLoggedIn)
            {
                result.Error = "Not logged in";
            }
            else
            {
                // No dialog: the request goes to the given ids, or else to every friend (excluded ones left out).
                var ids = to != null && to.Any() ? to.ToList() : Friends().Select(f => f.Key).ToList();
                if (excludeIds != null)
                {
                    ids = ids.Except(excludeIds).ToList();
                }
                if (maxRecipients.HasValue && ids.Count > maxRecipients.Value)
                {
                    ids = ids.Take(maxRecipients.Value).ToList();
                }
                if (ids.Count == 0)
                {
                    result.Cancelled = true;
                    result.RawResult = Json.Serialize(new Dictionary<string, object> { { "cancelled", true } });
                }
                else
                {
                    var request = (900000000000000L + ++requestCount).ToString();
                    result.RawResult = Json.Serialize(new Dictionary<string, object> { { "request", request }, { "to", ids } });
                }
            }
            Reply(callback, result);
        }

        // A stable numeric Facebook-like id for a profile name.
        internal static string IdFor(string name)
        {
            ulong hash = 14695981039346656037UL;
            foreach (var ch in name)
            {
                hash = (hash ^ ch) * 1099511628211UL;
            }
            return (100000000000000UL + hash % 900000000000000UL).ToString();
        }

        internal static string UserName
        {
            get
            {
                var name = Environment.GetEnvironmentVariable("FURFIGHT_FACEBOOK_USER");
                return string.IsNullOrEmpty(name) ? "Local Player" : name;
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> Friends()
        {
            var names = Environment.GetEnvironmentVariable("FURFIGHT_FACEBOOK_FRIENDS") ?? string.Empty;
            return names.Split(',').Select(n => n.Trim()).Where(n => n.Length > 0 && n != UserName)
                .Select(n => new KeyValuePair<string, string>(IdFor(n), n));
        }

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var asked = permissions == null ? new List<string>() : permissions.ToList();
            Engine.Post(() =>
            {
                var result = new FBResult();
                if (!IsInitialized)
                {
                    result.Error = "FB.Init() has not been called";
                }
                else
                {
                    var old = AccessToken.CurrentAccessToken;
                    var granted = old == null ? asked : old.Permissions.Union(asked).ToList();
                    var userId = IdFor(UserName);
                    var token = new AccessToken("local-fb-token-" + userId, userId, DateTime.UtcNow.AddDays(60), granted);
                    AccessToken.CurrentAccessToken = token;
                    result.AccessToken = token;
                    result.RawResult = Json.Serialize(new Dictionary<string, object>
                    {
                        { "access_token", token.TokenString }, { "user_id", token.UserId },
                        { "permissions", string.Join(",", granted) }, { "expiration_timestamp", Utilities.TotalSeconds(token.ExpirationTime) }
                    });
                    File.WriteAllText(LoginFile, result.RawResult);
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        private static FBResult Answer(string query, HttpMethod method)
        {
            var result = new FBResult();
            if (!IsLoggedIn)
            {
                result.Error = "Not logged in";
                return result;
            }
            var path = query.Split('?')[0].Trim('/');
            var userId = AccessToken.CurrentAccessToken.UserId;
            object answer = null;
            if (method == HttpMethod.GET && (path == "me" || path == userId))
            {
                answer = new Dictionary<string, object> { { "id", userId }, { "name", UserName } };
            }
            else if (method == HttpMethod.GET && path == "me/friends")
            {
                var data = Friends().Select(f => (object)new Dictionary<string, object> { { "id", f.Key }, { "name", f.Value }, { "installed", true } }).ToList();
                answer = new Dictionary<string, object> { { "data", data }, { "summary", new Dictionary<string, object> { { "total_count", data.Count } } } };
            }
            else if (method == HttpMethod.GET && path.EndsWith("/picture"))
            {
                var width = QueryInt(query, "width", 50);
                var height = QueryInt(query, "height", 50);
                // A new texture of the asked size is returned, not the downloaded profile picture
                // the SDK gives.
                result.Texture = new Texture2D(width, height);
                answer = new Dictionary<string, object>
                {
                    { "data", new Dictionary<string, object> { { "height", height }, { "width", width }, { "is_silhouette", true }, { "url", string.Empty } } }
                };
            }
            else if (method == HttpMethod.POST && path == "me/photos")
            {
                var id = (800000000000000L + ++requestCount).ToString();
                answer = new Dictionary<string, object> { { "id", id }, { "post_id", userId + "_" + id } };
            }
            if (answer == null)
            {
                result.Error = "Unsupported request: " + method + " " + query;
                return result;
            }
            result.RawResult = Json.Serialize(answer);
            return result;
        }

        private static int QueryInt(string query, string key, int fallback)
        {
            var q = query.Contains("?") ? query.Substring(query.IndexOf('?') + 1) : string.Empty;
            foreach (var pair in q.Split('&'))
            {
                int value;
                var kv = pair.Split('=');
                if (kv.Length == 2 && kv[0] == key && int.TryParse(kv[1], out value))
                {
                    return value;
                }
            }
            return fallback;
        }

        private static void Reply<T>(FacebookDelegate<T> callback, FBResult result) where T : class, IResult
        {
            if (result.Error != null && result.RawResult == null)
            {
                result.RawResult = Json.Serialize(new Dictionary<string, object> { { "error", result.Error } });
            }
            Engine.Post(() =>
            {
                if (callback != null)
                {
                    callback(result as T);
                }
            });
        }
    }
}
