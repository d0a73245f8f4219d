/*
 * Serializable progress of one quest: its id, target and current amounts, and whether the reward
 * was taken.
 */
using System;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class QuestProgressData
    {        
        /// <summary>
        /// The parameterless constructor leaves every property at its default; the other sets all
        /// but RewardCollected, which stays false.
        /// </summary>
        public QuestProgressData() { }

        public QuestProgressData(string questId, int targetSendAmount, int currentSendAmount)
        {
            QuestId = questId;
            TargetSendAmount = targetSendAmount;
            CurrentSendAmount = currentSendAmount;
        }

        public string QuestId { get; set; }

        public int TargetSendAmount { get; set; }

        public int CurrentSendAmount { get; set; }

        public bool RewardCollected { get; set; }
    }
}
