// Stand-in for Unity's UnityEngine.Social and its default local platform (SocialPlatforms.Local): calls go to Social.Active.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        // Google Play Games' PlayGamesPlatform.Activate() sets this; until then a local platform answers.
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            Active.LoadAchievementDescriptions(callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // In-memory platform: sign-in always succeeds, progress is kept for the run, answers come on the next frame.
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user;
        private readonly List<Achievement> achievements = new List<Achievement>();
        private readonly List<AchievementDescription> descriptions = new List<AchievementDescription>();

        public Local()
        {
            user = new LocalUser(this);
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        // Host side: the descriptions LoadAchievementDescriptions returns, in order.
        public void AddAchievementDescription(string id, string title, string achievedDescription, int points)
        {
            descriptions.Add(new AchievementDescription(id, title, achievedDescription, points));
        }

        /// <summary>
        /// Any id is recorded and reported as true, even before sign-in; Unity's Local logs an
        /// error and refuses before Authenticate, and reports false for an id with no description.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievement found = achievements.Find(a => a.id == achievementID);
            if (found == null)
            {
                found = new Achievement(achievementID, 0);
                achievements.Add(found);
            }
            found.percentCompleted = Math.Max(found.percentCompleted, progress);
            Reply(callback, true);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            Reply(callback, descriptions.ConvertAll(d => (IAchievementDescription)d).ToArray());
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            Reply(callback, achievements.ConvertAll(a => (IAchievement)new Achievement(a.id, a.percentCompleted)).ToArray());
        }

        internal void Authenticate(Action<bool> callback)
        {
            user.SetAuthenticated();
            Reply(callback, true);
        }

        /// <summary>
        /// Callbacks run later through Engine.Post; Unity's Local calls them before the method
        /// returns.
        /// </summary>
        private static void Reply<T>(Action<T> callback, T value)
        {
            if (callback != null)
            {
                Engine.Post(() => callback(value));
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : UserProfile, ILocalUser
    {
        private readonly Local platform;

        internal LocalUser(Local platform) : base("Local User", "0", false)
        {
            this.platform = platform;
        }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            platform.Authenticate(callback);
        }

        internal void SetAuthenticated()
        {
            authenticated = true;
        }
    }

    public class Achievement : IAchievement
    {
        public Achievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
        }

        public string id { get; set; }
        public double percentCompleted { get; set; }

        public bool completed
        {
            get { return percentCompleted >= 100.0; }
        }
    }

    public class AchievementDescription : IAchievementDescription
    {
        public AchievementDescription(string id, string title, string achievedDescription, int points)
        {
            this.id = id;
            this.title = title;
            this.achievedDescription = achievedDescription;
            this.points = points;
        }

        public string id { get; private set; }
        public string title { get; private set; }
        public string achievedDescription { get; private set; }
        public int points { get; private set; }
    }
}
