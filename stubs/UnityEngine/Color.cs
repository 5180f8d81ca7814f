// Stand-in for Unity's UnityEngine.Color (plain replacement for the engine; not Unity's code).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Only white, red and clear exist here; Unity's Color has more named colors, such as
        /// black.
        /// </summary>
        public static Color white => new Color(1, 1, 1, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color Lerp(Color x, Color y, float t) { t = Mathf.Clamp01(t); return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }

        public static Color HSVToRGB(float H, float S, float V)
        {
            if (S <= 0) return new Color(V, V, V, 1);
            float h = (H - MathF.Floor(H)) * 6f;
            int i = (int)MathF.Floor(h);
            float f = h - i, p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
            switch (i % 6)
            {
                case 0: return new Color(V, t, p, 1);
                case 1: return new Color(q, V, p, 1);
                case 2: return new Color(p, V, t, 1);
                case 3: return new Color(p, q, V, 1);
                case 4: return new Color(t, p, V, 1);
                default: return new Color(V, p, q, 1);
            }
        }

        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static bool operator ==(Color x, Color y) { Color d = x - y; return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 9.99999944E-11f; }
        public static bool operator !=(Color x, Color y) => !(x == y);
        public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
        public override bool Equals(object o) => o is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r.ToString("F3", System.Globalization.CultureInfo.InvariantCulture)}, {g.ToString("F3", System.Globalization.CultureInfo.InvariantCulture)}, {b.ToString("F3", System.Globalization.CultureInfo.InvariantCulture)}, {a.ToString("F3", System.Globalization.CultureInfo.InvariantCulture)})";
    }

}
