/*
 * Read-only achievement contract: id, enum name, completion and reward-collected flags,
 * description, double progress, icon and a currency reward.
 */
using FurFight.Framework.Economics;
using UnityEngine;

namespace FurFight.Framework.Social
{
    public interface IGameAchievement
    {
        string Id { get; }
        AchivementsNames Name { get; }
        bool Completed { get; }
        bool RewardCollected { get; }
        string Description { get; }
        double Progress { get; }
        Sprite Icon { get; }
        ICurrency Reward { get; }
    }
}
