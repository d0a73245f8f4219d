/*
 * Chooses one of the context's sampled positions through the action's option scoring and makes it
 * the player's movement destination.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

namespace FurFight.AI
{
    public class MoveToBestPosition : ActionWithOptions<Vector3>
    {
        public override void Execute(IAIContext context)
        {
            PlayerContext playerContext = (PlayerContext)context;
            var bestPosition = GetBest(context, playerContext.sampledPositions);
            playerContext.player.UpdateMovementDestination(bestPosition);
        }
    }
}
