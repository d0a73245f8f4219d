/*
 * Three leaderboard scopes, numbered implicitly 0 to 2.
 */
namespace FurFight.Framework.Leaderboard
{
    public enum LeaderboardTypes
    {
        Global,
        Local,
        Friends
    }
}
