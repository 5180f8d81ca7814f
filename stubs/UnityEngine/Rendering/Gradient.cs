// Stand-in for Unity's Gradient, GradientColorKey, GradientAlphaKey and GradientMode (plain replacement for the engine; not Unity's code).
using System;

namespace UnityEngine
{
    public enum GradientMode { Blend = 0, Fixed = 1 }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientMode mode = GradientMode.Blend;
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = (GradientColorKey[])colorKeys.Clone();
            this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(this.colorKeys, (a, b) => a.time.CompareTo(b.time));
            Array.Sort(this.alphaKeys, (a, b) => a.time.CompareTo(b.time));
        }

        public Color Evaluate(float time)
        {
            Color c = Sample(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time);
            Color a = Sample(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(0, 0, 0, alphaKeys[i].alpha), time);
            return new Color(c.r, c.g, c.b, a.a);
        }

        // Blend: linear between the two keys around the time; Fixed: the first key after the time.
        private Color Sample(int _count, Func<int, float> _time, Func<int, Color> _value, float _t)
        {
            if (_count == 0) return Color.white;
            for (int i = 0; i < _count; i++)
            {
                if (_t > _time(i) || (mode == GradientMode.Fixed && _t == _time(i) && i < _count - 1)) continue;
                if (i == 0 || mode == GradientMode.Fixed) return _value(i);
                float span = _time(i) - _time(i - 1);
                return Color.Lerp(_value(i - 1), _value(i), span > 0 ? (_t - _time(i - 1)) / span : 1f);
            }
            return _value(_count - 1);
        }
    }
}
