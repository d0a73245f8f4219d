/*
 * Aims the player at the current target with some random spread and, for abilityId 0 or 1,
 * sometimes sets the basic or special action flag. Both the spread and the chance of not firing
 * grow as GameData.aiDifficultyFactor falls.
 */
using Apex.AI;
using Apex.Serialization;
using FurFight.Framework.Data;
using UnityEngine;

namespace FurFight.AI
{
    public class AbilitiesUseAbility : ActionBase
    {
        [ApexSerialization]
        private int abilityId;

        public override void Execute(IAIContext context)
        {
            PlayerContext playerContext = (PlayerContext)context;

            float aiDifficulty = GameData.aiDifficultyFactor; //100~0

            // Example: difficulty 60 gives a spread of 1.6 and a nerf of 40; difficulty 100 gives
            // 0 and 0, so the aim is exact.
            float accuracy = (100 - aiDifficulty) / 25; //~4~0    
            float playerNerf = 100 - aiDifficulty;

            var aim_vector = playerContext.currentTargetPosition - playerContext.playerPosition;
            aim_vector = aim_vector.normalized;

            var random_direction = Random.insideUnitCircle;
            random_direction = random_direction.normalized * accuracy;

            aim_vector += random_direction;
            aim_vector = aim_vector.normalized;

            switch (abilityId)
            {
                case 0:
                    // Random.Range with int bounds returns 0 to 99, so a nerf of 40 fires 59 times
                    // in 100 and a nerf of 100 never fires.
                    if (Random.Range(0, 100) > playerNerf)
                    {
                        playerContext.player.doBasicAction = true;
                    }
                    break;

                case 1:
                    if (Random.Range(0, 100) > playerNerf)
                    {
                        playerContext.player.doSpecialAction = true;
                    }
                    break;

                default:
                    break;
            }

            // The aim is written even when no action fires or abilityId matches no case.
            playerContext.player.aimVector = aim_vector;
        }
    }
}
