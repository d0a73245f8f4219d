/*
 * Rebuilds the context's enemy list from every object tagged Player, leaving out the one whose
 * PlayerStatus is the context's own. The list is cleared first, so players that have gone drop
 * out.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

namespace FurFight.AI
{
    public class ScanForEnemies : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            PlayerContext playerContext = (PlayerContext)context;

            GameObject[] scannedPlayers = GameObject.FindGameObjectsWithTag("Player");
            playerContext.enemyStatuses.Clear();

            for (int i = 0; i < scannedPlayers.Length; ++i)
            {
                PlayerStatus player_status = scannedPlayers[i].GetComponent<PlayerStatus>();

                // Components are compared by reference, so only the player's own status is
                // skipped.
                if (playerContext.playerStatus != player_status)
                {
                    playerContext.enemyStatuses.Add(scannedPlayers[i].GetComponent<PlayerStatus>());
                }
            }
        }
    }
}
