/*
 * Fills the context's sampled position list with navmesh points on a square grid around the
 * player. MoveToBestPosition then scores these points.
 */
using Apex.AI;
using Apex.Serialization;
using UnityEngine;

namespace FurFight.AI
{
    public class ScanForPositions : ActionBase
    {
        [ApexSerialization]
        public float scanRange; //diameter

        /// <summary>
        /// how many positions will be scanned horizontally and vertically
        /// </summary>
        [ApexSerialization]
        public float numberOfScans; 

        /// <summary>
        /// The spacing between grid points; for example, a range of 10 with 5 scans gives 2.
        /// </summary>
        private float scanDensity { get { return scanRange / numberOfScans; } }

        public override void Execute(IAIContext context)
        {
            PlayerContext playerContext = (PlayerContext)context;

            Vector3 center = (Vector3)playerContext.playerPosition;

            float halfScanRange = scanRange / 2;

            playerContext.sampledPositions.Clear();

            // With a range of 10 and 5 scans, x and y each take -5, -3, -1, 1, 3 and 5, giving 36
            // candidate points. Floating-point steps can drop the last value.
            for(float x = -halfScanRange; x<= halfScanRange; x+=scanDensity)
            {
                for (float y = -halfScanRange; y <= halfScanRange; y += scanDensity)
                {
                    Vector3 result = new Vector3(center.x + x, 0, center.y + y);
                    
                    NavMeshHit hit;
                    // Each point is snapped to the navmesh within half the spacing, so
                    // neighbouring points don't reach the same area. Points with no navmesh nearby
                    // are skipped.
                    if (NavMesh.SamplePosition(result, out hit, 0.5f * scanDensity, NavMesh.AllAreas))
                    {
                        playerContext.sampledPositions.Add(hit.position);
                    }
                }
            }
        }
    }
}
