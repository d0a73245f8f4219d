/*
 * Rewrites achievement ids for iOS by replacing every hyphen with an underscore, so "a-b" becomes
 * "a_b". The IAchievement overload changes the object's id in place, while the record overload
 * returns a new string.
 */
namespace FurFight.Framework.Social
{
    using FurFight.Framework.Data.Records;
    using UnityEngine.SocialPlatforms;

    public static class SocialExtensions
    {
        public static void ToIOSAchievement(this IAchievement achievement)
        {
            achievement.id = achievement.id.Replace("-", "_");
        }

        public static string ToIOSAchievementId(this AchievementRecord achievement)
        {
            return achievement.AchievementId.Replace("-", "_");
        }
    }
}
