// Stand-in glue (not a Unity type): ties Input, NavMeshAgent and trigger checks to the engine's frame loop.
namespace UnityEngine
{
    // Attached by the static constructors of Input, Collider and NavMeshAgent, i.e. as soon as one is used.
    internal static class EngineLeavesHooks
    {
        private static bool attached;

        internal static void Attach()
        {
            if (attached)
            {
                return;
            }
            attached = true;
            Engine.FrameStart += Input.OnFrameStart;
            Engine.FixedStep += OnFixedStep;
        }

        // Agents move first, then triggers see where everything ended up this step.
        private static void OnFixedStep()
        {
            NavMeshAgent.StepAll();
            Physics.StepTriggers();
        }
    }
}
