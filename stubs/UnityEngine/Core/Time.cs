// Stand-in for the engine's Time: advanced by the stand-in's frame loop (UnityStandIn.Loop), never by the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDelta;
        internal static float unscaledDelta;
        internal static float smoothDelta;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float smoothDeltaTime { get { return smoothDelta; } }

        /// <summary>
        /// Puts every value back to its start-up state; Unity's Time has no such reset.
        /// </summary>
        internal static void Reset()
        {
            timeScale = 1f; fixedDeltaTime = 0.02f;
            time = fixedTime = unscaledTime = realtimeSinceStartup = 0f;
            frameDelta = unscaledDelta = smoothDelta = 0f;
            frameCount = 0; inFixedStep = false;
        }
    }
}
