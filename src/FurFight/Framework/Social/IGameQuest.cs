/*
 * Quest contract shaped like the achievement one. It differs by having a display name, integer
 * progress and a RewardCollected flag that callers can set.
 */
using FurFight.Framework.Economics;
using UnityEngine;

namespace FurFight.Framework.Social
{
    public interface IGameQuest
    {
        string Id { get; }
        string DisplayName { get; }
        bool Completed { get; }
        bool RewardCollected { get; set; }
        string Description { get; }
        int Progress { get; }
        Sprite Icon { get; }
        ICurrency Reward { get; }
    }
}
