/*
 * Builds a test achievement from random data. The constructor picks a random AchievementRecord
 * from the UnityDatabase table for its name and sprite, and generates a new GUID as its id. It
 * draws a random whole-number progress and sets a fixed reward of 50 DI. The reward-collected flag
 * comes from a lookup in PlayFabManager.RewardedAchievements. SetProgress can later raise progress
 * and mark the achievement complete.
 */
namespace FurFight.Framework.Social
{
    using FurFight.Framework.Data.Records;
    using FurFight.Framework.Economics;
    using FurFight.Framework.Helpers;
    using FurFight.Framework.Managers;
    using FurFight.Framework.Services;
    using System;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// MockupAchievement: testing achievement
    /// </summary>
    public sealed class MockupAchievement : IGameAchievement
    {
        // NOTE: variables
        private readonly string achievementId = string.Empty;
        private readonly AchivementsNames achievementName;
        private readonly string achievementDescription = string.Empty;
        private readonly bool rewardCollected;
        private readonly Sprite achievementIcon;
        private readonly ICurrency reward;

        private double achievementProgress;
        private bool completed;

        public MockupAchievement()
        {
            // The name and sprite come from the same random record, so they always belong
            // together.
            AchievementRecord randomRecord = ValviLix.UnityDatabase.UDB.RuntimeInstance.GetTable<AchievementRecord>().Records.Random();

            this.achievementId = Guid.NewGuid().ToString();
            this.achievementName = randomRecord.AchievementsName;
            this.achievementDescription = "Test achievement";
            // Unity's int overload of Random.Range excludes its maximum, so this gives a value
            // from 0 to 100.
            this.achievementProgress = UnityEngine.Random.Range(0, 101);
            // An achievement is complete at construction only when the draw is exactly 100; 99
            // leaves it incomplete.
            this.completed = achievementProgress == 100;
            this.achievementIcon = randomRecord.AchievementSprite;
            this.reward = EconomicsHelper.CreateCurrency(CurrencyCode.DI.ToString(), 50);
            // Checks the freshly generated id against the ids PlayFabManager lists as rewarded.
            this.rewardCollected = Container.Get<PlayFabManager>().RewardedAchievements.Contains(achievementId);
        }

        string IGameAchievement.Id
        {
            get { return this.achievementId; }
        }

        AchivementsNames IGameAchievement.Name
        {
            get { return this.achievementName; }
        }

        string IGameAchievement.Description
        {
            get { return this.achievementDescription; }
        }

        double IGameAchievement.Progress
        {
            get { return this.achievementProgress; }
        }

        Sprite IGameAchievement.Icon
        {
            get { return this.achievementIcon; }
        }

        bool IGameAchievement.Completed
        {
            get 
            {
                return this.completed;   
            }
        }

        bool IGameAchievement.RewardCollected
        {
            get { return this.rewardCollected; }
        }

        ICurrency IGameAchievement.Reward 
        { 
            get { return this.reward; } 
        }

        /// <summary>
        /// Once completed is true it stays true. SetProgress(120) sets progress to 120 and
        /// completed to true, and a later SetProgress(50) lowers progress but leaves completed
        /// true.
        /// </summary>
        public void SetProgress(double progress)
        {
            this.achievementProgress = progress;
            if (progress >= 100d)
            {
                this.completed = true;
            }
        }
    }
}
