/*
 * Scores an AI option as usable only when the chosen ability is off cooldown. It returns the
 * configured score when the ability is ready and zero otherwise.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;

namespace FurFight.AI
{
	public class AbilitiesCheckCooldown : ContextualScorerBase
	{
		/// <summary>
		/// 0 checks the basic ability, 1 the special ability and 2 the currently held powerup. Any
		/// other value always scores zero.
		/// </summary>
		[ApexSerialization]
		private int abilityId;

		public AbilitiesCheckCooldown()
		{
		}

		public override float Score(IAIContext context)
		{
			PlayerContext playerContext = context as PlayerContext;
			switch(abilityId)
			{
				case 0:
					if (playerContext.playerAbilities._basicAbility.isOffCooldown)
					{
						return score;
					}
					break;
				case 1:
					if (playerContext.playerAbilities._specialAbility.isOffCooldown)
					{
						return score;
					}
					break;
				case 2:
					// A currentPowerup of -1 means no powerup is held, and returning here avoids
					// indexing powerups with -1.
					if (playerContext.playerAbilities.currentPowerup == -1)
					{
						return 0;
					}
					if (playerContext.playerAbilities.powerups[playerContext.playerAbilities.currentPowerup].isOffCooldown)
					{
						return score;
					}
					break;
				default:
					break;
			}
			return 0;
		}
	}
}
