// Stand-in for the Unity engine (UnityEngine): frame time; each frame is a fixed 0.02 s of real time.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts this fixed step, unlike Unity, where deltaTime follows real frame
        /// duration.
        /// </summary>
        internal const float Step = 0.02f;
        static double now;

        public static float time => (float)now;
        public static double timeAsDouble => now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Step;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            unscaledTime += Step;
            deltaTime = Step * timeScale;
            now += deltaTime;
        }
    }
}
