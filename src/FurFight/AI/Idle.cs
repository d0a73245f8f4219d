/*
 * Does nothing when run and leaves the player's state as it is.
 */
using Apex.AI;
using Apex.Serialization;

namespace FurFight.AI
{
    public class Idle : ActionBase
    {
        public override void Execute(IAIContext context)
        {
        }
    }
}
