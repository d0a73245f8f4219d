/*
 * Holds one quest's display data and state as an IGameQuest. The constructor copies its arguments
 * into fields, and the interface properties return them. RewardCollected is the only value that
 * can change after construction. QuestsManager.LoadQuests builds these objects, passing progress
 * as a whole percentage.
 */
namespace FurFight.Framework.Social
{
    using FurFight.Framework.Economics;
    using UnityEngine;

    public sealed class GameQuest : IGameQuest
    {
        // NOTE: 3 states, on proggress, complete and wait for reward, claimed reward
        private readonly string questId = string.Empty;
        private readonly string displayName = string.Empty;
        private readonly string description = string.Empty;
        /// <summary>
        /// A whole-number percentage as QuestsManager computes it, for example 66 for two sends out
        /// of three.
        /// </summary>
        private readonly int questProgress;

        // NOTE: variables
        private bool completed;
        private bool rewardCollected;

        private readonly Sprite icon;
        private readonly ICurrency reward;

        public GameQuest(
            string questId,
            string displayName,
            string description,
            int questProgress,
            bool completed,
            bool rewardCollected,
            Sprite icon,
            ICurrency reward)
        {
            this.questId = questId;
            this.displayName = displayName;
            this.description = description;
            this.questProgress = questProgress;
            this.completed = completed;
            this.rewardCollected = rewardCollected;
            this.icon = icon;
            this.reward = reward;
        }

        string IGameQuest.Id
        {
            get { return this.questId; }
        }

        string IGameQuest.DisplayName
        {
            get { return this.displayName; }
        }

        string IGameQuest.Description
        {
            get { return this.description; }
        }

        int IGameQuest.Progress
        {
            get { return this.questProgress; }
        }

        Sprite IGameQuest.Icon
        {
            get { return this.icon; }
        }

        bool IGameQuest.Completed
        {
            get { return this.completed; }
        }

        bool IGameQuest.RewardCollected
        {
            get { return this.rewardCollected; }
            // The setter changes only this object's field; QuestsManager.CollectReward keeps its
            // own saved flag and does not read this one.
            set { this.rewardCollected = value; }
        }

        ICurrency IGameQuest.Reward
        {
            get { return this.reward; }
        }
    }
}
