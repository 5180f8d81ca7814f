// Stand-in for DOTween's DG.Tweening shortcut extensions (DOColor, DOFade, DOScale) (small working replacement; not the vendor's code).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this SpriteRenderer _target, Color _endValue, float _duration)
            => new TweenerCore<Color>(_target, () => _target.color, _c => _target.color = _c, _endValue, _duration, Color.Lerp);

        public static Tweener DOFade(this CanvasGroup _target, float _endValue, float _duration)
            => new TweenerCore<float>(_target, () => _target.alpha, _a => _target.alpha = _a, _endValue, _duration, Mathf.Lerp);

        public static Tweener DOScale(this Transform _target, Vector3 _endValue, float _duration)
            => new TweenerCore<Vector3>(_target, () => _target.localScale, _s => _target.localScale = _s, _endValue, _duration, Vector3.Lerp);
    }
}
