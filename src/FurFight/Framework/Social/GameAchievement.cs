/*
 * Holds one achievement's data as an IGameAchievement, set once and never changed. The constructor
 * copies its eight arguments into readonly fields, and each interface property returns one field
 * unchanged. Completed is not derived from Progress here, so whoever builds the object must pass
 * values that agree with each other.
 */
namespace FurFight.Framework.Social
{
    using FurFight.Framework.Economics;
    using UnityEngine;

    /// <summary>
    /// Every field is readonly, so an instance can't be updated after construction; to change
    /// progress or reward state, create a new instance.
    /// </summary>
    public sealed class GameAchievement : IGameAchievement
    {
        // NOTE: variables
        private readonly string achievementId = string.Empty;
        private readonly AchivementsNames achievementName;
        private readonly string achievementDescription = string.Empty;
        private readonly double achievementProgress;
        private readonly bool completed;
        private readonly bool rewardCollected;
        private readonly Sprite achievementIcon;
        private readonly ICurrency reward;

        public GameAchievement(
            string achievementId,
            AchivementsNames achievementName,
            string achievementDescription,
            double achievementProgress,
            bool completed,
            bool rewardCollected,
            Sprite achievementIcon,
            ICurrency reward)
        {
            this.achievementId = achievementId;
            this.achievementName = achievementName;
            this.achievementDescription = achievementDescription;
            this.achievementProgress = achievementProgress;
            this.completed = completed;
            this.rewardCollected = rewardCollected;
            this.achievementIcon = achievementIcon;
            this.reward = reward;
        }

        /// <summary>
        /// The properties are explicit interface implementations, so callers can reach them only
        /// through an IGameAchievement reference, not through a GameAchievement variable.
        /// </summary>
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
    }
}
