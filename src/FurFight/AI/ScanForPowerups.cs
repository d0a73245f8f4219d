/*
 * Rebuilds the context's list of powerup positions from objects tagged Powerup. Only x and z are
 * kept, and the height is set to 0.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

namespace FurFight.AI
{
    public class ScanForPowerups : ActionBase
    {
        public override void Execute(IAIContext context)
        {
            PlayerContext playerContext = (PlayerContext)context;

            GameObject[] scannedPowerUp = GameObject.FindGameObjectsWithTag("Powerup");
            playerContext.powerupLocations.Clear();

            for(int i =0; i < scannedPowerUp.Length; ++i)
            {
                // Only active powerups are counted as available to pick up.
                if (scannedPowerUp[i].activeSelf)
                {
                    playerContext.powerupLocations.Add(new Vector3(scannedPowerUp[i].transform.localPosition.x, 0, scannedPowerUp[i].transform.localPosition.z));
                }
            }
        }
    }
}
