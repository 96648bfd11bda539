// Stand-in for UnityEngine.Time: the clock that Engine.Frame advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float realtimeSinceStartup => unscaledTime;

        public static int frameCount { get; internal set; }

        public static float timeScale { get; set; } = 1;

        internal static void Advance(float delta)
        {
            frameCount++;
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            unscaledTime += delta;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }
}
