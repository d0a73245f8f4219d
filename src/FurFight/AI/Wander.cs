/*
 * Sends the character toward a random point on the y = 0 plane, within 20 units of the origin on
 * both x and z. The point goes through PlayerAIController's UpdateMovementDestination to the
 * NavMeshAgent.
 */
using UnityEngine;
using Apex.AI;
using Apex.Serialization;

namespace FurFight.AI
{
	public class Wander : ActionBase
	{
		public Wander()
		{
		}

		public override void Execute(IAIContext context)
		{
			PlayerContext playerContext = context as PlayerContext;
			playerContext.player.UpdateMovementDestination(new Vector3(Random.Range(-20f, 20f), 0f, Random.Range(-20f, 20f)));
		}
	}
}
