/*
 * Sums, over every non-null enemy, how close a candidate position's distance to that enemy is to
 * desiredDistance. Dead enemies are not skipped. Each term peaks at desiredDistance, falls
 * linearly to zero at 0 and at twice desiredDistance, and is clamped at zero.
 */
using UnityEngine;
using Apex.AI;
using Apex.DebugTools;
using Apex.Serialization;

namespace FurFight.AI
{
	public class PositionProximityToEnemies : OptionScorerBase<Vector3>
	{
		[ApexSerialization]
		private float desiredDistance = 5;
		[ApexSerialization(defaultValue = 1)]
		private float factor = 1;

		public PositionProximityToEnemies()
		{
		}

		public override float Score(IAIContext context, Vector3 position)
		{
			PlayerContext playerContext = context as PlayerContext;
			if (playerContext.enemyStatuses.Count == 0)
			{
				return 0;
			}
			float score = 0;
			for (int i = 0; i < playerContext.enemyStatuses.Count; i++)
			{
				if (playerContext.enemyStatuses[i] != null)
				{
					PlayerStatus playerStatus = playerContext.enemyStatuses[i];
					// With desiredDistance 5, an enemy 5 units away scores the full 5.
					float distance = (position - playerStatus.transform.localPosition).magnitude;
					// With desiredDistance 5 and factor 1, an enemy 8 units away adds 5 − 3 = 2,
					// and one 12 units away adds 0.
					score += Mathf.Max(0, (desiredDistance - Mathf.Abs(desiredDistance - distance)) * factor);
				}
			}
			return score;
		}
	}
}
