// Stand-in for the Unity engine (UnityEngine): Mathf and Random.
using System;
namespace UnityEngine {
    public static class Mathf {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
        public static float InverseLerp(float a, float b, float v) { return a != b ? Clamp01((v - a) / (b - a)) : 0f; }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Min(params float[] v) { return v.Length == 0 ? 0f : System.Linq.Enumerable.Min(v); }
        public static int Min(params int[] v) { return v.Length == 0 ? 0 : System.Linq.Enumerable.Min(v); }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        public static float Max(params float[] v) { return v.Length == 0 ? 0f : System.Linq.Enumerable.Max(v); }
        public static int Max(params int[] v) { return v.Length == 0 ? 0 : System.Linq.Enumerable.Max(v); }
        public static float Abs(float v) { return Math.Abs(v); }
        public static int Abs(int v) { return Math.Abs(v); }
        public static float Floor(float v) { return (float)Math.Floor(v); }
        public static float Ceil(float v) { return (float)Math.Ceiling(v); }
        public static float Round(float v) { return (float)Math.Round(v); }
        public static int FloorToInt(float v) { return (int)Math.Floor(v); }
        public static int CeilToInt(float v) { return (int)Math.Ceiling(v); }
        public static int RoundToInt(float v) { return (int)Math.Round(v); }
        public static float Sqrt(float v) { return (float)Math.Sqrt(v); }
        public static float Sin(float v) { return (float)Math.Sin(v); }
        public static float Cos(float v) { return (float)Math.Cos(v); }
        public static float Sign(float v) { return v >= 0f ? 1f : -1f; }
        public static bool Approximately(float a, float b) {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }
        public static float MoveTowards(float current, float target, float maxDelta) {
            return Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
        }
        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
        public static float PingPong(float t, float length) { t = Repeat(t, length * 2f); return length - Math.Abs(t - length); }
    }

    /// <summary>Unity's random numbers; seeded so that runs repeat.</summary>
    public static class Random {
        /// <summary>
        /// Seeded with 0, so every run gives the same numbers, while Unity seeds its generator
        /// differently on each start.
        /// </summary>
        static System.Random _random = new System.Random(0);
        /// <summary>
        /// The sequence for a given seed differs from Unity's, because System.Random is not the
        /// generator Unity uses.
        /// </summary>
        public static void InitState(int seed) { _random = new System.Random(seed); }
        /// <summary>
        /// Stays below 1 here, since NextDouble never returns 1, while Unity's value can be 1; the
        /// float Range below likewise never returns max.
        /// </summary>
        public static float value => (float)_random.NextDouble();
        public static int Range(int min, int max) { return max > min ? _random.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
