/*
 * Combines a platform achievement, its description, its reward state and its reward into a
 * GameAchievement. The sprite and name come from the first achievement record in the unity
 * database whose id matches. When no record matches, the sprite is null and the name is None.
 */
using ValviLix.UnityDatabase;
using FurFight.Framework.Data.Records;
using FurFight.Framework.Economics;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace FurFight.Framework.Social
{
    public sealed class AchievementBuilder
    {
        public AchievementBuilder()
        {
        }

        public IGameAchievement Build(IAchievement achievement, IAchievementDescription description, bool rewardCollected, ICurrency reward)
        {
            AchievementRecord record = UDB.RuntimeInstance.GetTable<AchievementRecord>().Records.FirstOrDefault(a => a.AchievementId == achievement.id);
            Sprite sprite = record != null ? record.AchievementSprite : null;
            AchivementsNames achievementName = record != null ? record.AchievementsName : AchivementsNames.None;
            return new GameAchievement(achievement.id, achievementName, description.achievedDescription, achievement.percentCompleted, achievement.completed, rewardCollected, sprite, reward);
        }
    }
}
