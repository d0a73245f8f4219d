/*
 * Maps team indices and item rarities to display colors from GameConstants. Rarities can be given
 * as enum values or as their names, and both forms use the same four palette slots.
 */
using FurFight.Framework.Constans;
using FurFight.Framework.Data;
using UnityEngine;

namespace FurFight.Framework.Helpers
{
    public static class ColorsHelper
    {
        public static Color GetTeamColor(int team)
        {
            // The team number is used directly as an index, so it must fall within TEAM_COLORS.
            return GameConstants.TEAM_COLORS[team];    
        }

        public static Color GetRarityColor(ItemRarityEnum itemRarity)
        {
            switch( itemRarity )
            {
                case ItemRarityEnum.Common:
                    return GameConstants.RARITY_COLORS[0];
                case ItemRarityEnum.Epic:
                    return GameConstants.RARITY_COLORS[1];
                case ItemRarityEnum.Legendary:
                    return GameConstants.RARITY_COLORS[2];
                case ItemRarityEnum.Character:
                    return GameConstants.RARITY_COLORS[3];
                default:
                    // Any other rarity value gets black instead of throwing.
                    return Color.black;

            }
        }

        public static Color GetRarityColor(string itemRarity)
        {
            // Matching is exact and case-sensitive, so null or an unlisted name falls through to
            // the black default.
            switch (itemRarity)
            {
                case "Common":
                    return GameConstants.RARITY_COLORS[0];
                case "Epic":
                    return GameConstants.RARITY_COLORS[1];
                case "Legendary":
                    return GameConstants.RARITY_COLORS[2];
                case "Character":
                    return GameConstants.RARITY_COLORS[3];
                default:
                    return Color.black;

            }
        }
    }
}
