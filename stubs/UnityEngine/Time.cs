// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    /// <summary>Game time, advanced by Engine.FrameStep each frame so a run repeats exactly.</summary>
    public static class Time
    {
        private static float scale = 1f;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameStep;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Unlike Unity, where this reads the real clock, this stub returns the summed frame steps,
        /// so it does not change within a frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
        public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : Engine.FrameStep * scale; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            frameCount++;
            time += Engine.FrameStep * scale;
            unscaledTime += Engine.FrameStep;
        }

        internal static void Reset()
        {
            time = unscaledTime = fixedTime = 0f;
            frameCount = 0;
            scale = 1f;
            fixedDeltaTime = Engine.FrameStep;
        }
    }
}
