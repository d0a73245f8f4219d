/*
 * Database record linking an achievement id string and an achievement name enum value to a sprite,
 * read-only from code.
 */
using System;
using ValviLix.UnityDatabase.Records;
using FurFight.Framework.Social;
using UnityEngine;

namespace FurFight.Framework.Data.Records
{
    [Serializable]
    public sealed class AchievementRecord : BaseRecord
    {
        /// <summary>
        /// achievementId defaults to an empty string rather than null when the serialized data does
        /// not set it.
        /// </summary>
        [SerializeField]
        private string achievementId = string.Empty;

        [SerializeField]
        private AchivementsNames achievementsName;

        [SerializeField]
        private Sprite achievementSprite;

        public AchievementRecord() { }

        public AchivementsNames AchievementsName
        {
            get
            {
                return achievementsName;
            }
        }

        public string AchievementId
        {
            get
            {
                return achievementId;
            }
        }

        public Sprite AchievementSprite
        {
            get
            {
                return achievementSprite;
            }
        }
    }
}
