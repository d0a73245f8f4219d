/*
 * Wraps a settable array of achievement ids; the array stays null until something assigns it.
 */
using System;

namespace FurFight.Framework.Data
{
    [Serializable]
    public class RewardedAchievementsData
    {
        public string[] Ids { get; set; }
    }
}
