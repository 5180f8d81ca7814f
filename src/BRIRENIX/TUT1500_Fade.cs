using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Fades a sprite's colour from StartColor to EndColor over fadeDuration while fading is set;
    /// subclasses set the colours and start it.
    /// </summary>
    public class TUT1500_Fade : MonoBehaviour
    {
        #region Variables

        public SpriteRenderer Renderer;
        public float fadeDuration = 1f;

        protected Color StartColor;
        protected Color EndColor;
        protected float elapsedTime;
        protected bool fading;

        #endregion

        #region Unity Methods

        protected virtual void Update()
        {
            if (!fading)
            {
                return;
            }

            elapsedTime += Time.deltaTime;
            float _progress = fadeDuration > 0 ? Mathf.Clamp01(elapsedTime / fadeDuration) : 1f;
            Renderer.color = Color.Lerp(StartColor, EndColor, _progress);
            fading = _progress < 1f;
        }

        #endregion
    }
}
