// Stand-in for the Unity engine (UnityEngine): Time, advanced by a fixed step per frame (EngineHost.RunFrame).
namespace UnityEngine {
    public static class Time {
        /// <summary>Seconds of one frame; every frame lasts exactly this long, so runs repeat.</summary>
        public const float step = 1f / 30f;
        static double _time, _unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float time => (float)_time;
        public static float unscaledTime => (float)_unscaledTime;
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = step;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float fixedTime => (float)_time;
        public static float fixedUnscaledTime => (float)_unscaledTime;

        internal static void Advance() {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            _unscaledTime += step;
            _time += (double)step * timeScale;
        }
        internal static void Reset() {
            frameCount = 0; _time = _unscaledTime = 0; deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f; fixedDeltaTime = step;
        }
    }
}
