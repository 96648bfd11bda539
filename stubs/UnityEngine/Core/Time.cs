// Stand-in for UnityEngine.Time: the clock that Engine.Frame advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime => deltaTime;

        public static float time { get; internal set; }

        /// <summary>
        /// This is game time here, unlike Unity's real time since startup.
        /// </summary>
        public static float realtimeSinceStartup => time;

        public static int frameCount { get; internal set; }

        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta;
            time += delta;
        }

        internal static void Reset()
        {
            deltaTime = time = 0;
            frameCount = 0;
        }
    }
}
