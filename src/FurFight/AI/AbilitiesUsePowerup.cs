/*
 * Sets the player's powerup flag according to the current powerup. Ids 0 to 2 fire whenever the
 * action runs, id 3 only when health is 50 or below, and any other id leaves the flag untouched.
 */
using Apex.AI;
using Apex.Serialization;

namespace FurFight.AI
{
    public class AbilitiesUsePowerup : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            PlayerContext playerContext = (PlayerContext)context;

            switch (playerContext.playerAbilities.currentPowerup)
            {
                case 0:
                    playerContext.player.doPowerupAction = true;
                    break;
                case 1:
                    playerContext.player.doPowerupAction = true;
                    break;
                case 2:
                    playerContext.player.doPowerupAction = true;
                    break;
                case 3:
                    // At health 50 it fires; at 51 it holds the powerup back.
                    if (playerContext.playerStatus.health <= 50)
                    {
                        playerContext.player.doPowerupAction = true;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
