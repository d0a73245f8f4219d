/*
 * Returns the configured score when at least one enemy entry is non-null and alive. An empty list,
 * or one where every entry is null or dead, scores zero.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;
using FurFight.Framework.Data;

namespace FurFight.AI
{
	public class HasEnemies : ContextualScorerBase
	{
		public HasEnemies()
		{
		}

		public override float Score(IAIContext context)
		{
			PlayerContext playerContext = context as PlayerContext;
			for (int i = 0; i < playerContext.enemyStatuses.Count; i++)
			{
				if (playerContext.enemyStatuses[i] != null && !playerContext.enemyStatuses[i].isDead)
				{
					return score;
				}
			}
			return 0;
		}
	}
}
