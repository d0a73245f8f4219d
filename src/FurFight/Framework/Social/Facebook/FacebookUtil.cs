/*
 * Static helpers that turn Facebook JSON response strings into game objects: lists of
 * FacebookProfile for leaderboards and app friends, a single profile, a picture URL, or a
 * FacebookRequestData outcome for invite, payment, login and share dialogs. Each method first runs
 * MiniJSON's Json.Deserialize and expects a Dictionary<string, object> at the top. It then walks
 * the keys named by the constants below. When the JSON has the wrong shape, the method logs a
 * warning and returns a fallback: an empty list, an empty string or null, depending on the method.
 * The only shared state is the set of constant key names. Every profile builder compares the id
 * with FB.ClientToken to set two of FacebookProfile's constructor flags.
 */
namespace FurFight.Framework.Social.Facebook
{
    using global::Facebook.MiniJSON;
    using global::Facebook.Unity;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Facebook: Util class const and methods
    /// </summary>
    public static class FacebookUtil
    {
        // Response const
        private const string DataKey = "data";
        private const string UrlKey = "url";
        private const string IdKey = "id";
        private const string NameKey = "name";
        private const string ScoreKey = "score";
        private const string UserKey = "user";
        private const string CancelledKey = "cancelled";
        private const string RequestKey = "request";
        private const string InstalledKey = "installed";
        private const string LoggedInKey = "is_logged_in";
        private const string InviteToKey = "to";

        /// <summary>
        /// Expects {"data":[{"score":..,"user":{"id":..,"name":..}}, ...]}. An entry is skipped
        /// when its user value is not a dictionary or its id or name ends up empty. A failure at
        /// the outer level falls through to the warning and an empty list, never null.
        /// </summary>
        public static IEnumerable<FacebookProfile> DeserializeLeaderboard(string json)
        {
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null)
            {
                object rawResult;
                if (data.TryGetValue(DataKey, out rawResult))
                {
                    var results = rawResult as List<object>;
                    if (results != null)
                    {
                        var profiles = new List<FacebookProfile>();
                        foreach (var result in results)
                        {
                            var item = result as Dictionary<string, object>;
                            if (item == null)
                            {
                                continue;
                            }

                            // The score stays 0 when the key is absent or its text is not an
                            // integer. int.TryParse also writes 0 on failure: MiniJSON reads 12.5
                            // as a double, whose text "12.5" fails to parse and gives 0.
                            int score = 0;
                            var id = string.Empty;
                            var name = string.Empty;
                            if (item.TryGetValue(ScoreKey, out rawResult))
                            {
                                int.TryParse(rawResult.ToString(), out score);
                            }

                            // Get user account data
                            if (item.TryGetValue(UserKey, out rawResult))
                            {
                                var userData = rawResult as Dictionary<string, object>;
                                if (userData == null)
                                {
                                    continue;
                                }

                                if (userData.TryGetValue(IdKey, out rawResult))
                                {
                                    id = rawResult.ToString();
                                }

                                if (userData.TryGetValue(NameKey, out rawResult))
                                {
                                    name = rawResult.ToString();
                                }
                            }

                            // A missing user key leaves both strings empty, so this check also
                            // drops entries that have no user block.
                            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(name))
                            {
                                continue;
                            }

                            // The third argument is true when the id differs from FB.ClientToken,
                            // and the fourth is true when it matches; the other builders use the
                            // same test.
                            profiles.Add(new FacebookProfile(name, id, !FB.ClientToken.Equals(id), FB.ClientToken.Equals(id), score));
                        }

                        return profiles;
                    }
                }
            }

            Debug.LogWarning("FacebookUtil: failed deserialize leaderboards!");
            return new List<FacebookProfile>();
        }

        /// <summary>
        /// Reads {"data":[{"id":..,"name":..,"installed":..}, ...]} and keeps only entries whose
        /// installed value parses as true. Unlike the leaderboard, it does not drop empty ids or
        /// names, and every score is 0.
        /// </summary>
        public static IEnumerable<FacebookProfile> DeserializeAppFriends(string json)
        {
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null)
            {
                object rawResult;
                if (data.TryGetValue(DataKey, out rawResult))
                {
                    var results = rawResult as List<object>;
                    if (results != null)
                    {
                        var profiles = new List<FacebookProfile>();
                        foreach (var result in results)
                        {
                            var item = result as Dictionary<string, object>;
                            if (item == null)
                            {
                                continue;
                            }

                            var id = string.Empty;
                            var name = string.Empty;
                            var installed = false;
                            if (item.TryGetValue(IdKey, out rawResult))
                            {
                                id = rawResult.ToString();
                            }

                            if (item.TryGetValue(NameKey, out rawResult))
                            {
                                name = rawResult.ToString();
                            }

                            // MiniJSON yields a bool, whose ToString is "True", and bool.TryParse
                            // accepts that. A missing key, text that does not parse or a false
                            // value all skip the entry.
                            if (item.TryGetValue(InstalledKey, out rawResult) && bool.TryParse(rawResult.ToString(), out installed) && installed)
                            {
                                profiles.Add(new FacebookProfile(name, id, !FB.ClientToken.Equals(id), FB.ClientToken.Equals(id), 0));
                            }
                        }

                        return profiles;
                    }
                }
            }

            Debug.LogWarning("FacebookUtil: failed to deserialize user friends!");
            return new List<FacebookProfile>();
        }

        /// <summary>
        /// Expects data to be an object holding a url, as in {"data":{"url":..}}, and returns the
        /// url's text. On any other shape it logs and returns an empty string, not null.
        /// </summary>
        public static string DeserializePictureUrl(string json)
        {
            object rawResult = null;
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null && data.TryGetValue(DataKey, out rawResult))
            {
                var results = rawResult as Dictionary<string, object>;
                if (results != null)
                {
                    object url = string.Empty;
                    if (results.TryGetValue(UrlKey, out url))
                    {
                        return url.ToString();
                    }
                }
            }

            Debug.LogWarning("FacebookUtil: failed to deserialize picture url!");
            return string.Empty;
        }

        /// <summary>
        /// The request key is checked first, so when it is present the result is (false, true) even
        /// if cancelled is present too. With neither key the method returns null.
        /// </summary>
        public static FacebookRequestData DeserializeFacebookInviteResponce(string json)
        {
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null)
            {
                object rawResult = 0;

                if (data.TryGetValue(RequestKey, out rawResult))
                {
                    var result = new FacebookRequestData(false, true);
                    // The return value is ignored: a missing to key sets rawResult to null, and
                    // the as-cast below turns that into a null list, leaving Ids as the
                    // constructor set it.
                    data.TryGetValue(InviteToKey, out rawResult);
                    var ids = rawResult as List<object>;
                    if (ids != null)
                    {
                        // Each recipient is parsed from its text with double.Parse, so "12345"
                        // becomes 12345.0.
                        result.Ids = ids.Select(id => double.Parse(id.ToString())).ToList();
                    }

                    return result;
                }

                if (data.TryGetValue(CancelledKey, out rawResult))
                {
                    return new FacebookRequestData(true, false);
                }
            }

            Debug.LogWarning("FacebookUtil: failed to deserialize facebook request!");
            return null;
        }

        /// <summary>
        /// Any JSON object gives (true, false) whatever keys it has; only input that does not
        /// deserialize to a JSON object reaches the warning and null.
        /// </summary>
        public static FacebookRequestData DeserializeFacebookPaymentResponce(string json)
        {
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null)
            {
                object rawResult = 0;

                var result = new FacebookRequestData(true, false);
                return result;
            }

            Debug.LogWarning("FacebookUtil: failed to deserialize facebook request!");   
            return null;
        }

        /// <summary>
        /// Maps is_logged_in to (!loggedIn, loggedIn): true gives (false, true) and false gives
        /// (true, false). A missing key or a value that does not parse as a bool returns null.
        /// </summary>
        public static FacebookRequestData DeserializeFacebookLoginResponce(string json)
        {
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null)
            {
                object rawResult = 0;

                if (data.TryGetValue(LoggedInKey, out rawResult))
                {
                    var result = false;
                    if (bool.TryParse(rawResult.ToString(), out result))
                    {
                        return new FacebookRequestData(!result, result);
                    }
                }
            }

            Debug.LogWarning("FacebookUtil: failed to deserialize facebook request!");
            return null;
        }

        /// <summary>
        /// Reads id and name from the top-level object. Missing keys leave empty strings, yet the
        /// profile is still built, with score 0. The method returns null only when the input is not
        /// a JSON object.
        /// </summary>
        public static FacebookProfile DeserializeUserProfile(string json)
        {
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null)
            {
                object rawResult = null;
                var id = string.Empty;
                var name = string.Empty;
                if (data.TryGetValue(IdKey, out rawResult))
                {
                    id = rawResult.ToString();
                }

                if (data.TryGetValue(NameKey, out rawResult))
                {
                    name = rawResult.ToString();
                }

                return new FacebookProfile(name, id, !FB.ClientToken.Equals(id), FB.ClientToken.Equals(id), 0);
            }

            Debug.LogWarning("FacebookUtil: failed to deserialize user profile!");
            return null;
        }

        /// <summary>
        /// cancelled is checked before id, so a response holding both counts as cancelled, (true,
        /// false). An id alone gives (false, true), and neither key gives null.
        /// </summary>
        public static FacebookRequestData DeserializeFacebookShareResponce(string json)
        {
            var data = Json.Deserialize(json) as Dictionary<string, object>;
            if (data != null)
            {
                object rawResult = 0;

                if (data.TryGetValue(CancelledKey, out rawResult))
                {
                    return new FacebookRequestData(true, false);
                }

                if (data.TryGetValue(IdKey, out rawResult))
                {
                    return new FacebookRequestData(false, true);
                }
            }

            Debug.LogWarning("FacebookUtil: failed to deserialize facebook request!");
            return null;       
        }
    }
}
