/*
 * Passes its score only when the AI's difficulty matches the one picked here, so an AI branch can
 * be limited to one difficulty.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;
using FurFight.Framework.Data;

namespace FurFight.AI
{
	public class DifficultySelector : ContextualScorerBase
	{
		public enum AIDifficulties
		{
			Easy,
			Medium,
			Hard
		};

		[ApexSerialization]
		public AIDifficulties AIDifficulty;

		public DifficultySelector()
		{
		}

		public override float Score(IAIContext context)
		{
			PlayerContext playerContext = context as PlayerContext;
			// Compares enum positions as ints. PlayerAIController's enum lists Easy, Medium and
			// Hard in the same order, so the values line up.
			if (playerContext.AIDifficulty == ((int)AIDifficulty))
			{
				return score;
			}
			return 0;
		}
	}
}
