/*
 * Adds random noise to each candidate position's score, and the noise shrinks as
 * GameData.aiDifficultyFactor rises.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;
using FurFight.Framework.Data;

namespace FurFight.AI
{
	public class PositionRandomElement : OptionScorerBase<Vector3>
	{
		public PositionRandomElement()
		{
		}

		public override float Score(IAIContext context, Vector3 position)
		{
			float skill = GameData.aiDifficultyFactor;

			// An aiDifficultyFactor of 75 gives noise between −50 and 50, and 100 gives no noise
			// at all.
			float factor = 2f * (100f - skill);

			return Random.Range(-factor, factor);
		}
	}
}
