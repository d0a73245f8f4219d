/*
 * Scores the option when any living enemy is within abilityRange. As a side effect it stores that
 * enemy as the context's currentTarget for later scorers.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;

namespace FurFight.AI
{
	public class AbilitiesEnemyInRange : ContextualScorerBase
	{
		[ApexSerialization]
		private float abilityRange = 5f;

		public AbilitiesEnemyInRange()
		{
		}

		public override float Score(IAIContext context)
		{
			PlayerContext playerContext = context as PlayerContext;
			// Takes the first qualifying enemy in list order, not the nearest. If none qualifies,
			// currentTarget keeps its previous value.
			for (int i = 0; i < playerContext.enemyStatuses.Count; i++)
			{
				if (playerContext.enemyStatuses[i] != null && !playerContext.enemyStatuses[i].isDead)
				{
					float distance = (playerContext.enemyStatuses[i].transform.localPosition - playerContext.playerPositionVec3).sqrMagnitude;
					// Squared distances are compared, so a range of 5 is tested against 25; the
					// full 3D offset is used, height included.
					if (distance <= abilityRange * abilityRange)
					{
						playerContext.currentTarget = playerContext.enemyStatuses[i];
						return score;
					}
				}
			}
			return 0;
		}
	}
}
