/*
 * Rates a candidate position by how close its distance to the nearest living enemy is to
 * desiredDistance. Higher is better, and the score has no lower bound.
 */
using UnityEngine;
using Apex.AI;
using Apex.DebugTools;
using Apex.Serialization;

namespace FurFight.AI
{
	public class PositionProximityToNearestEnemy : OptionScorerBase<Vector3>
	{
		[ApexSerialization(defaultValue = 100)]
		private float maxScore = 100;
		[ApexSerialization]
		private float desiredDistance = 3;
		[ApexSerialization(defaultValue = 2)]
		private float factor = 2;

		public PositionProximityToNearestEnemy()
		{
		}

		public override float Score(IAIContext context, Vector3 position)
		{
			PlayerContext playerContext = context as PlayerContext;
			if (playerContext.enemyStatuses.Count == 0)
			{
				return 0;
			}
			// The nearest enemy is chosen by its squared x-z distance from this player, not from
			// the candidate, and dead enemies are skipped.
			float shortestDistance = float.MaxValue;
			// If no living enemy is found, closestPlayer stays at the origin and candidates are
			// scored against that point.
			Vector3 closestPlayer = Vector3.zero;
			for (int i = 0; i < playerContext.enemyStatuses.Count; i++)
			{
				if (playerContext.enemyStatuses[i] != null)
				{
					PlayerStatus playerStatus = playerContext.enemyStatuses[i];
					Vector2 playerPosition = new Vector2(playerStatus.transform.localPosition.x, playerStatus.transform.localPosition.z);
					float distance = (playerContext.playerPosition - playerPosition).sqrMagnitude;
					if (distance < shortestDistance && !playerStatus.isDead)
					{
						shortestDistance = distance;
						closestPlayer = playerStatus.transform.localPosition;
					}
				}
			}
			float enemyDistance = (position - closestPlayer).magnitude;
			float diff = Mathf.Abs(desiredDistance - enemyDistance) * factor;
			// factor is applied twice. With the defaults (maxScore 100, desiredDistance 3, factor
			// 2), a candidate 5 units from the enemy gets diff 4 and scores (100 − 4) × 2 = 192,
			// while one exactly 3 units away scores 200.
			return (maxScore - diff) * factor;
		}
	}
}
