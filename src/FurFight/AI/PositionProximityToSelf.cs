/*
 * Penalizes candidate positions by their straight-line distance from this player, so nearer
 * positions score higher. A point 4 units away scores −4 × factor.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;

namespace FurFight.AI
{
	public class PositionProximityToSelf : OptionScorerBase<Vector3>
	{
		[ApexSerialization(defaultValue = 1)]
		public float factor = 1;

		public PositionProximityToSelf()
		{
		}

		public override float Score(IAIContext context, Vector3 position)
		{
			PlayerContext playerContext = context as PlayerContext;
			float distance = -(position - playerContext.playerPositionVec3).magnitude;
			return distance * factor;
		}
	}
}
