// Stand-in for UnityEngine.Time: a simulated clock advanced by the player loop (1/60 s a frame, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        static float s_DeltaTime;
        static float s_TimeScale = 1f;
        static int s_FrameCount;
        static double s_Realtime;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        // One fixed step runs at the start of every frame.
        public static float fixedTime { get { return (float)s_Time; } }
        internal static int frameCount { get { return s_FrameCount; } }
        // Unscaled simulated seconds; a Reset leaves them (the machine's clock runs on when the player starts again).
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f) { Debug.LogError("Time.timeScale is out of range. The value cannot be less than 0."); return; }
                s_TimeScale = value;
            }
        }

        internal static void BeginFrame(float dt)
        {
            s_FrameCount++;
            s_Realtime += dt;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime, this stub does not cap
            // the frame step.
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_DeltaTime = 0f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
        }
    }
}
