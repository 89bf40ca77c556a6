// Stand-in for Unity's UnityEngine: Time (a simulated clock advanced by Engine.Step, never the wall clock)
namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime;
        internal static double sFixedTime;
        internal static double sUnscaledTime;
        internal static float sDeltaTime;
        internal static float sUnscaledDeltaTime;
        internal static int sFrameCount;
        internal static bool sInFixedStep;
        static float sTimeScale = 1f;
        static float sFixedDeltaTime = 0.02f;

        public static float time { get { return (float)(sInFixedStep ? sFixedTime : sTime); } }
        public static float deltaTime { get { return sInFixedStep ? sFixedDeltaTime : sDeltaTime; } }
        public static float fixedTime { get { return (float)sFixedTime; } }
        public static float unscaledTime { get { return (float)sUnscaledTime; } }
        public static float unscaledDeltaTime { get { return sUnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)sUnscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static float smoothDeltaTime { get { return sDeltaTime; } }
        public static float maximumDeltaTime { get { return 1f / 3f; } set { } }
        public static int frameCount { get { return sFrameCount; } }
        public static bool inFixedTimeStep { get { return sInFixedStep; } }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return sFixedDeltaTime; }
            set { sFixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        internal static void Reset()
        {
            sTime = sFixedTime = sUnscaledTime = 0.0;
            sDeltaTime = sUnscaledDeltaTime = 0f;
            sFrameCount = 0;
            sInFixedStep = false;
            sTimeScale = 1f;
            sFixedDeltaTime = 0.02f;
        }
    }
}
