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
					// The distance here is squared yet compared with desiredDistance directly;
					// with 5, an enemy at sqrMagnitude 5 (about 2.24 units) scores the full 5.
					float distance = (position - playerStatus.transform.localPosition).sqrMagnitude;
					score += Mathf.Max(0, (desiredDistance - Mathf.Abs(desiredDistance - distance)) * factor);
				}
			}
			return score;
		}
	}
}
