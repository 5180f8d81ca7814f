// Stand-in for Unity's UnityEngine.UI Graphic, MaskableGraphic, Image, Text and UnityEngine.CanvasRenderer (plain replacement for the engine; not Unity's code).
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // Holds the tint a Graphic's CrossFadeColor sets (nothing is drawn).
    public sealed class CanvasRenderer : Component
    {
        private Color tint = Color.white;
        public Color GetColor() => tint;
        public void SetColor(Color color) => tint = color;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        private Coroutine fade;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        public RectTransform rectTransform => transform as RectTransform;

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                if (r == null) r = gameObject.AddComponent<CanvasRenderer>();
                return r;
            }
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
            => CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);

        // Moves the canvas renderer's tint to the target over the duration (at once when 0 or inactive).
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha) return;
            CanvasRenderer r = canvasRenderer;
            Color from = r.GetColor();
            Color to = new Color(useRGB ? targetColor.r : from.r, useRGB ? targetColor.g : from.g,
                useRGB ? targetColor.b : from.b, useAlpha ? targetColor.a : from.a);
            if (fade != null) StopCoroutine(fade);
            fade = null;
            if (duration <= 0f || !isActiveAndEnabled) { r.SetColor(to); return; }
            fade = StartCoroutine(Fade(r, from, to, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(CanvasRenderer _renderer, Color _from, Color _to, float _duration, bool _ignoreTimeScale)
        {
            for (float t = 0f; t < _duration;)
            {
                // Here the first tint step comes a frame after the call. Unity's tween applies its
                // first step at once.
                yield return null;
                t += _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                _renderer.SetColor(Color.Lerp(_from, _to, t / _duration));
            }
            fade = null;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
