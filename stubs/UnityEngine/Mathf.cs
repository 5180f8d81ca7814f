// Stand-in for Unity's UnityEngine.Mathf and UnityEngine.Random (plain replacement for the engine; not Unity's code).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
        public static int RoundToInt(float f) => (int)MathF.Round(f, MidpointRounding.ToEven);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0f;
        public static float SmoothStep(float from, float to, float t) { t = Clamp01(t); t = -2f * t * t * t + 3f * t * t; return to * t + from * (1f - t); }
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();
        /// <summary>
        /// Here value never reaches 1, since NextDouble stays below 1, whereas Unity's Random.value
        /// can return 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        // float range is inclusive of both ends, int range excludes max.
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static Color ColorHSV(float hMin, float hMax, float sMin, float sMax, float vMin, float vMax, float aMin, float aMax)
        {
            Color c = Color.HSVToRGB(Mathf.Lerp(hMin, hMax, value), Mathf.Lerp(sMin, sMax, value), Mathf.Lerp(vMin, vMax, value));
            c.a = Mathf.Lerp(aMin, aMax, value);
            return c;
        }
    }
}
