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

        public static float time { get { return (float)(sInFixedStep ? sFixedTime : sTime); } }
        public static float deltaTime { get { return sInFixedStep ? fixedDeltaTime : sDeltaTime; } }
        public static float unscaledDeltaTime { get { return sUnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)sUnscaledTime; } }
        public static int frameCount { get { return sFrameCount; } }
        public static float timeScale { get { return sTimeScale; } set { sTimeScale = value; } }
        /// <summary>
        /// Fixed at 0.02 and read-only in this stub; Unity also defaults to 0.02 but lets scripts
        /// set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }

        internal static void Reset()
        {
            sTime = sFixedTime = sUnscaledTime = 0.0;
            sDeltaTime = sUnscaledDeltaTime = 0f;
            sFrameCount = 0;
            sInFixedStep = false;
            sTimeScale = 1f;
        }
    }
}
