/*
 * Loads the player's achievements and their descriptions through Unity's Social API, joins the two
 * by id, and hands the caller a list of game achievements, each with a reward flag and a currency
 * amount. It also reports progress for an achievement named by an enum value. LoadAchievements
 * stores the caller's callback and starts both requests together. Each request fills its own
 * result field through a separate callback, and whichever callback arrives second runs the join.
 * The reward flag comes from PlayFabManager's RewardedAchievements, and the platform id used for
 * progress reports comes from the AchievementRecord table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Economics;
using FurFight.Framework.Helpers;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using FurFight.Framework.Managers;
using FurFight.Framework.Services;
using Facebook.Unity;

namespace FurFight.Framework.Social
{
    /// <summary>
    /// For working with social achievements. Get access to Achievement interface to access
    /// Unity implementation.
    /// To get Local Achievements from social platform using: Social.LoadAchievements().
    /// To report progress using: Social.ReportProgress().
    /// </summary>
    public sealed class AchievementsManager : IService
    {
        /// <summary>
        /// Platform achievements from the current load; null until OnAchievementsLoaded runs, and
        /// the description callback reads null as "not arrived yet".
        /// </summary>
        private IEnumerable<IAchievement> achievements = null;

        /// <summary>
        /// Descriptions from the current load; null until OnAchievementsDescriptionLoaded runs, and
        /// the achievements callback reads null as "not arrived yet".
        /// </summary>
        private IEnumerable<IAchievementDescription> achievementDescriptions = null;

        /// <summary>
        /// Callback for the latest LoadAchievements call; a later call replaces it, so only the
        /// newest caller receives the joined list.
        /// </summary>
        private Action<IEnumerable<IGameAchievement>> onLoaded = null;

        /// <summary>
        /// Builds one IGameAchievement from a platform achievement, its description, the reward
        /// flag and the currency amount.
        /// </summary>
        private readonly AchievementBuilder achievementBuilder = null;
        
        #region CONSTRUCTOR

        public AchievementsManager()
        {
            achievementBuilder = new AchievementBuilder();
        }

        #endregion

        #region ISERVICE IMPLEMENTATION

        Type IService.ServiceType
        {
            get
            {
                return typeof(AchievementsManager);
            }
        }

        #endregion

        #region HELPERS

        /// <summary>
        /// Both result fields are cleared first so that a list left over from an earlier load
        /// cannot count as the missing half of this one.
        /// </summary>
        public void LoadAchievements(Action<IEnumerable<IGameAchievement>> onLoaded)
        {
            this.onLoaded = null;

            achievements = null;
            achievementDescriptions = null;

            this.onLoaded = onLoaded;

            // The two requests run independently and may finish in either order;
            // OnAchievementsDataGot needs both fields set.
            UnityEngine.Social.LoadAchievements(OnAchievementsLoaded);
            UnityEngine.Social.LoadAchievementDescriptions(OnAchievementsDescriptionLoaded);
        }

        public void ReportProgress(AchivementsNames achievementName, double progress)
        {
            // Takes the first table record whose AchievementsName matches; its AchievementId is
            // the id the platform understands.
            AchievementRecord achievementRecord = UDB.RuntimeInstance.GetTable<AchievementRecord>().Records.
                FirstOrDefault(a => a.AchievementsName == achievementName);
            if (achievementRecord == null)
            {
                Debug.LogError(string.Format("Achievement with {0} name isn't exist int UDB table",
                    achievementName));
                // With no matching record, nothing is sent to the platform.
                return;
            }

            var achievementId = achievementRecord.AchievementId;
            // Unity's Social API takes progress as a percentage from 0 to 100. The success flag is
            // only logged; the caller receives no result.
            UnityEngine.Social.ReportProgress(achievementId, progress, success =>
            {
                Debug.LogError(string.Format("Achievement report status: {0}", success));
                return;
            });
        }

        #endregion

        #region CALLBACKS

        private void OnAchievementsLoaded(IEnumerable<IAchievement> achievements)
        {
            this.achievements = achievements;

            // Only the second of the two callbacks finds the other field set and runs the join.
            if (achievementDescriptions != null)
            {
                OnAchievementsDataGot();
            }
        }

        private void OnAchievementsDescriptionLoaded(IEnumerable<IAchievementDescription> achievementDescriptions)
        {
            this.achievementDescriptions = achievementDescriptions;

            // Mirrors OnAchievementsLoaded: the join runs only once the achievements have arrived
            // too.
            if (achievements != null)
            {
                OnAchievementsDataGot();
            }
        }

        /// <summary>
        /// Pairs each achievement with the description of the same id; an achievement without one
        /// is dropped, as is a description that no achievement names.
        /// </summary>
        private void OnAchievementsDataGot()
        {
            // With no callback set, nothing is built. Example: 5 achievements, 4 of which have a
            // description with the same id, produce a list of 4.
            if (onLoaded != null)
            {
                var rewardedAchievements = Container.Get<PlayFabManager>().RewardedAchievements;
                var achievementsList = new List<IGameAchievement>();

                int achievementsCount = achievements.Count();
                for (int i = 0; i < achievementsCount; i++)
                {
                    var item = achievements.ElementAt(i);
                    var description = achievementDescriptions.FirstOrDefault(d => d.id == item.id);
                    if (description != null)
                    {
                        // True when PlayFabManager's RewardedAchievements contains this
                        // achievement's id.
                        var hasReward = rewardedAchievements.Contains(item.id);
                        // The currency amount is the description's points, in the CurrencyCode.DI
                        // currency.
                        var itemAchievement = achievementBuilder.Build(item, description, hasReward,
                            EconomicsHelper.CreateCurrency(CurrencyCode.DI.ToString(), description.points));
                        achievementsList.Add(itemAchievement);
                    }
                }

                onLoaded(achievementsList);
            }
        }

        #endregion
    }
}
