/*
 * Scores a candidate position higher the closer it lies to the nearest powerup, with the result
 * clamped at zero.
 */
using UnityEngine;
using Apex.AI;
using Apex.DebugTools;
using Apex.Serialization;

namespace FurFight.AI
{
	public class PositionProximityToNearestPowerup : OptionScorerBase<Vector3>
	{
		[ApexSerialization]
		private float maxScore = 100;
		[ApexSerialization]
		private float factor = 1;

		public PositionProximityToNearestPowerup()
		{
		}

		public override float Score(IAIContext context, Vector3 position)
		{
			PlayerContext playerContext = context as PlayerContext;
			if (playerContext.powerupLocations.Count == 0)
			{
				return 0;
			}
			float shortestDistance = float.MaxValue;
			for (int i = 0; i < playerContext.powerupLocations.Count; i++)
			{
				// The squared distance is subtracted directly. With maxScore 100 and factor 1, a
				// powerup 6 units away gives 100 − 36 = 64, and one 10 or more units away gives 0.
				float distance = (playerContext.powerupLocations[i] - position).sqrMagnitude;
				if (distance < shortestDistance)
				{
					shortestDistance = distance;
				}
			}
			return Mathf.Max(0, (maxScore - shortestDistance) * factor);
		}
	}
}
