// Stand-in for DOTween's DG.Tweening.Tween, Tweener, TweenerCore and TweenCallback (small working replacement; not the vendor's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // A value moving from its start (read when the tween first runs) to its end over a duration,
    // eased with DOTween's default OutQuad, on the frame loop (scaled time).
    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal bool started, active = true;
        internal TweenCallback onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float _t);

        // Advances by _dt; returns false once the tween is finished or killed.
        internal bool Step(float _dt)
        {
            if (!active) return false;
            if (target == null) { active = false; return false; }   // target destroyed: killed
            if (!started) { started = true; Begin(); }
            elapsed += _dt;
            float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
            Apply(t >= 1f ? 1f : -t * (t - 2f));
            if (t < 1f) return true;
            active = false;
            onComplete?.Invoke();
            return false;
        }
    }

    public sealed class TweenerCore<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T end;
        private T start;

        internal TweenerCore(UnityEngine.Object _target, Func<T> _getter, Action<T> _setter, T _end, float _duration, Func<T, T, float, T> _lerp)
        {
            target = _target; getter = _getter; setter = _setter; end = _end; duration = _duration; lerp = _lerp;
            TweenRunner.Add(this);
        }

        internal override void Begin() => start = getter();
        internal override void Apply(float _t) => setter(_t >= 1f ? end : lerp(start, end, _t));
    }

    public abstract class Tweener : Tween { }

    // Hidden object whose Update moves every running tween; made again after the world is reset.
    internal sealed class TweenRunner : MonoBehaviour
    {
        private static TweenRunner instance;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween _tween)
        {
            if (instance == null)
            {
                tweens.Clear();   // tweens of a world that was torn down
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            tweens.Add(_tween);
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }
}
