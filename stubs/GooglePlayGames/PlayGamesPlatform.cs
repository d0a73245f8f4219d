// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform: Social's active platform, signing in a local profile and keeping achievements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    // The player is the setting FURFIGHT_PLAYGAMES_USER (default "Local Player"). Achievement progress is
    // kept per player in <Application.persistentDataPath>/PlayGames.json; the achievements the game defines
    // (order, titles, points) come from Resources/PlayGamesAchievements.json when present:
    // [ { "id": "...", "title": "...", "achievedDescription": "...", "points": 10 }, ... ].
    // Every answer arrives on a later frame.
    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly PlayGamesLocalUser user;
        private List<AchievementDescription> definitions;

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            // The configuration is not kept, and no client is built from it as the real platform
            // does.
            user = new PlayGamesLocalUser(this);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
                }
                return instance;
            }
        }

        // A second call keeps the platform (and its signed-in user) already made.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null)
            {
                instance = new PlayGamesPlatform(configuration);
            }
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        // Progress is a percentage; the highest reported one is kept. Fails when nobody is signed in.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            var ok = user.authenticated && !string.IsNullOrEmpty(achievementID);
            if (ok)
            {
                var all = ReadProgress();
                Dictionary<string, double> mine;
                if (!all.TryGetValue(user.id, out mine))
                {
                    all[user.id] = mine = new Dictionary<string, double>();
                }
                double old;
                mine.TryGetValue(achievementID, out old);
                // Progress is only clamped to 0–100 and stored, even for an id the game does not
                // define; the real platform reveals an achievement on 0, unlocks a standard one on
                // any higher value and turns the percentage into steps for an incremental one.
                mine[achievementID] = Math.Max(old, Math.Min(100.0, Math.Max(0.0, progress)));
                File.WriteAllText(ProgressFile, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
            Log("ReportProgress " + achievementID + " " + progress + (ok ? "" : " failed: not signed in"));
            Reply(callback, ok);
        }

        // One entry per defined achievement (then any other reported id), in the order of the descriptions.
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            var mine = Mine();
            Reply(callback, user.authenticated
                ? Descriptions(mine).Select(d => (IAchievement)new Achievement(d.id, mine.TryGetValue(d.id, out var p) ? p : 0.0)).ToArray()
                : new IAchievement[0]);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            Reply(callback, user.authenticated ? Descriptions(Mine()).Cast<IAchievementDescription>().ToArray() : new IAchievementDescription[0]);
        }

        /// <summary>
        /// Only a log line is written; the real platform opens Google's achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            var mine = Mine();
            Debug.Log(string.Format("[Play Games] achievements of {0}: {1} completed of {2}", user.userName,
                mine.Values.Count(p => p >= 100.0), Descriptions(mine).Count));
        }

        internal void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds, with no dialog; the real platform can fail or ask the
            // player to choose an account.
            Engine.Post(() =>
            {
                user.SignIn();
                Log("signed in as " + user.userName + " (" + user.id + ")");
                if (callback != null)
                {
                    callback(true);
                }
            });
        }

        private static string ProgressFile
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayGames.json"); }
        }

        private static Dictionary<string, Dictionary<string, double>> ReadProgress()
        {
            return File.Exists(ProgressFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, double>>>(File.ReadAllText(ProgressFile))
                : new Dictionary<string, Dictionary<string, double>>();
        }

        private Dictionary<string, double> Mine()
        {
            Dictionary<string, double> mine;
            return user.authenticated && ReadProgress().TryGetValue(user.id, out mine) ? mine : new Dictionary<string, double>();
        }

        private List<AchievementDescription> Descriptions(Dictionary<string, double> progress)
        {
            if (definitions == null)
            {
                definitions = new List<AchievementDescription>();
                // Definitions come from a file beside the program, where the real platform loads
                // them from Google Play Games.
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", "PlayGamesAchievements.json");
                if (File.Exists(file))
                {
                    foreach (var d in JsonConvert.DeserializeObject<List<Definition>>(File.ReadAllText(file)))
                    {
                        definitions.Add(new AchievementDescription(d.id, d.title ?? d.id, d.achievedDescription ?? d.title ?? d.id, d.points));
                    }
                }
            }
            var list = new List<AchievementDescription>(definitions);
            foreach (var id in progress.Keys.Where(k => !definitions.Any(d => d.id == k)))
            {
                list.Add(new AchievementDescription(id, id, id, 0));
            }
            return list;
        }

        private static void Log(string text)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games] " + text);
            }
        }

        private static void Reply<T>(Action<T> callback, T value)
        {
            if (callback != null)
            {
                Engine.Post(() => callback(value));
            }
        }

        private sealed class Definition
        {
            public string id;
            public string title;
            public string achievedDescription;
            public int points;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly PlayGamesPlatform platform;
        private string name = string.Empty;
        private string playerId = string.Empty;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        public bool authenticated { get; private set; }

        public string userName
        {
            get { return name; }
        }

        public string id
        {
            get { return playerId; }
        }

        public bool isFriend
        {
            get { return false; }
        }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(callback);
        }

        internal void SignIn()
        {
            name = Environment.GetEnvironmentVariable("FURFIGHT_PLAYGAMES_USER");
            if (string.IsNullOrEmpty(name))
            {
                name = "Local Player";
            }
            ulong hash = 14695981039346656037UL;
            foreach (var ch in name)
            {
                hash = (hash ^ ch) * 1099511628211UL;
            }
            playerId = "g" + hash.ToString("D20");
            authenticated = true;
        }
    }
}
