// Stand-in for Unity 5.4's UnityEngine.NavMesh, NavMeshHit and NavMeshAgent: the whole plane is walkable, agents walk straight.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// maxDistance and areaMask are ignored, so every point samples to itself, unlike Unity,
        /// which returns false when no mesh lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        private Vector3 target;
        private bool hasTarget;

        static NavMeshAgent()
        {
            EngineLeavesHooks.Attach();
        }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { SetDestination(value); }
        }

        public bool hasPath
        {
            get { return hasTarget; }
        }

        /// <summary>
        /// Always false in this stub; Unity computes paths over several frames, so it can be true
        /// right after SetDestination.
        /// </summary>
        public bool pathPending
        {
            get { return false; }
        }

        public float remainingDistance
        {
            get { return hasTarget ? (target - transform.position).magnitude : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasTarget = true;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasTarget = false;
            velocity = Vector3.zero;
            return true;
        }

        // One straight step toward the destination, stopping at stoppingDistance.
        internal void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!hasTarget || isStopped || dt <= 0f)
            {
                return;
            }
            Vector3 to = target - transform.position;
            float dist = to.magnitude;
            float step = Mathf.Min(speed * dt, dist - stoppingDistance);
            if (step <= 0f)
            {
                return;
            }
            Vector3 dir = to * (1f / dist);
            velocity = dir * (step / dt);
            transform.position = transform.position + dir * step;
            if (updateRotation && (dir.x != 0f || dir.z != 0f))
            {
                transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
            }
        }

        internal static void StepAll()
        {
            float dt = Time.deltaTime;
            List<NavMeshAgent> agents = new List<NavMeshAgent>();
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent != null && agent.enabled && agent.gameObject.activeInHierarchy)
                {
                    agents.Add(agent);
                }
            }
            foreach (NavMeshAgent agent in agents)
            {
                agent.Step(dt);
            }
        }
    }
}
