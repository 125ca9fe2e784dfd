// Headless Unity engine stand-in: Time, advanced by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_DeltaTime, s_UnscaledDeltaTime;
        static int s_FrameCount;
        static float s_TimeScale = 1f;
        static float s_LevelLoadTime;

        public static float time { get { return s_Time; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// This value is not smoothed: it equals deltaTime, while Unity averages recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        /// <summary>
        /// This moves only when the frame loop advances, by unscaled frame time; Unity reads the
        /// real clock here.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
        public static float fixedTime { get { return s_Time; } }
        public static float fixedDeltaTime = 0.02f;
        public static float maximumDeltaTime = 0.3333333f;
        public static int captureFramerate;
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        /// <summary>
        /// Nothing caps the step at maximumDeltaTime here; Unity limits deltaTime to that value.
        /// </summary>
        internal static void Advance(float frame)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = frame;
            s_UnscaledTime += frame;
            s_DeltaTime = frame * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            s_LevelLoadTime = 0f;
        }
    }
}
