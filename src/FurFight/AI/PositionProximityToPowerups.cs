/*
 * Sums a closeness term over every powerup location, so positions near several powerups score
 * highest.
 */
using UnityEngine;
using Apex.AI;
using Apex.DebugTools;
using Apex.Serialization;

namespace FurFight.AI
{
	public class PositionProximityToPowerups : OptionScorerBase<Vector3>
	{
		[ApexSerialization]
		private float maxScore = 10;
		[ApexSerialization]
		private float factor = 1;

		public PositionProximityToPowerups()
		{
		}

		public override float Score(IAIContext context, Vector3 position)
		{
			PlayerContext playerContext = context as PlayerContext;
			if (playerContext.powerupLocations.Count == 0)
			{
				return 0;
			}
			float score = 0;
			for (int i = 0; i < playerContext.powerupLocations.Count; i++)
			{
				float distance = (playerContext.powerupLocations[i] - position).sqrMagnitude;
				// Uses squared distance with no clamp, so far powerups subtract. With maxScore 10,
				// powerups 2 and 4 units away give (10 − 4) + (10 − 16) = 0.
				score += (maxScore - distance);
			}
			return score;
		}
	}
}
