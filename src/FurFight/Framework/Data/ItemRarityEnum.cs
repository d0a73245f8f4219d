/*
 * Rarity tiers for items, numbered implicitly 0 to 3 in declared order.
 */
namespace FurFight.Framework.Data
{
    public enum ItemRarityEnum
    {
        Common,
        Epic,
        Legendary,
        Character
    }
}
