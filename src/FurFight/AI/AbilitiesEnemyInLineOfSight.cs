/*
 * Gives the configured score only when a ray cast from this player toward its current target first
 * hits a collider tagged "Player" within abilityRange. A target behind another collider on the
 * masked layers scores zero.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;

namespace FurFight.AI
{
	public class AbilitiesEnemyInLineOfSight : ContextualScorerBase
	{
		[ApexSerialization]
		private float abilityRange = 5f;
		private LayerMask _abilityLayerMask = (1 << 9) | (1 << 0);

		public AbilitiesEnemyInLineOfSight()
		{
		}

		public override float Score(IAIContext context)
		{
			PlayerContext playerContext = context as PlayerContext;
			// Relies on currentTarget having been set, which AbilitiesEnemyInRange does; with no
			// target the score is zero.
			if (playerContext.currentTarget != null)
			{
				RaycastHit contact;
				// Both points are lifted to height 1. The Vector2 positions hold world x and z, so
				// their .y is the z coordinate.
				Vector3 playerPosition = new Vector3(playerContext.playerPosition.x, 1, playerContext.playerPosition.y);
				Vector3 enemyPosition = new Vector3(playerContext.currentTargetPosition.x, 1, playerContext.currentTargetPosition.y);
				bool hitCharacter = Physics.Raycast(playerPosition, enemyPosition - playerPosition, out contact, abilityRange, _abilityLayerMask);
				if (hitCharacter && contact.transform.tag == "Player")
				{
					return score;
				}
			}
			return 0;
		}
	}
}
