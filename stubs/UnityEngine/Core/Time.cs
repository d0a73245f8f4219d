// Stand-in for Unity's UnityEngine.Time: the simulated clock advanced by Engine.Step (1/64 s a frame).
namespace UnityEngine
{
    /// <summary>
    /// Simulated clock whose internal fields the engine sets; time and deltaTime switch to fixed
    /// values during fixed steps, and realtimeSinceStartup returns unscaledTime, unlike Unity's
    /// wall clock.
    /// </summary>
    public static class Time
    {
        internal static float frameTime;
        internal static float frameDelta;
        internal static float fixedTimeValue;
        internal static float unscaledTimeValue;
        internal static float unscaledDelta;
        internal static int frames;
        internal static bool inFixedStep;
        private static float fixedDelta = 1f / 64f;
        private static float scale = 1f;

        public static float time => inFixedStep ? fixedTimeValue : frameTime;
        public static float deltaTime => inFixedStep ? fixedDelta : frameDelta;
        public static float fixedTime => fixedTimeValue;
        public static float unscaledTime => unscaledTimeValue;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float realtimeSinceStartup => unscaledTimeValue;
        public static int frameCount => frames;

        public static float fixedDeltaTime
        {
            get => fixedDelta;
            set => fixedDelta = value > 0f ? value : fixedDelta;
        }

        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void Reset()
        {
            frameTime = frameDelta = fixedTimeValue = unscaledTimeValue = unscaledDelta = 0f;
            frames = 0;
            inFixedStep = false;
            fixedDelta = 1f / 64f;
            scale = 1f;
        }
    }
}
