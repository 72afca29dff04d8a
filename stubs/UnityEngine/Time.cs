// Stand-in for Unity's UnityEngine.Time: a frame is 1/60 s unscaled; time and deltaTime follow timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const double Frame = 1.0 / 60.0;
        static float scale = 1f;

        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get { return (float)Host.unscaledTime; } }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advances with simulated frames, not with wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Host.unscaledTime; } }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        internal static void Advance()
        {
            unscaledDeltaTime = (float)Frame;
            deltaTime = (float)(Frame * scale);
            Host.unscaledTime += Frame;
            Host.time += Frame * scale;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            Host.time = 0;
            Host.unscaledTime = 0;
        }
    }
}
