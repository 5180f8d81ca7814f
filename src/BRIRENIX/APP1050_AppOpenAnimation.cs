using System.Collections;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Grows an app window out of the tile it was opened from: it moves from the tile's canvas
    /// position to its own place while scaling from zero to full size.
    /// Sits on an object that stays active, since the window may just have been switched on.
    /// </summary>
    public class APP1050_AppOpenAnimation : MonoBehaviour
    {
        #region Variables

        public RectTransform appWindow;
        public float animationDuration = 0.3f;

        private Vector2 restPosition;
        private bool hasRestPosition;

        #endregion

        #region Interface Methods

        public void onStart(Vector3 _worldLocation)
        {
            // The resting place is taken once, so an interrupted animation cannot shift it.
            if (!hasRestPosition)
            {
                restPosition = appWindow.anchoredPosition;
                hasRestPosition = true;
            }

            Vector2 startPosition = M2030_TilemapScreenSpaceTranslator.instance != null
                ? M2030_TilemapScreenSpaceTranslator.instance.WorldToCanvas(_worldLocation)
                : restPosition;

            StopAllCoroutines();
            StartCoroutine(Grow(startPosition));
        }

        #endregion

        #region Animation

        private IEnumerator Grow(Vector2 _startPosition)
        {
            for (float time = 0; time < animationDuration; time += Time.deltaTime)
            {
                float progress = time / animationDuration;
                appWindow.anchoredPosition = Vector2.Lerp(_startPosition, restPosition, progress);
                appWindow.localScale = Vector3.one * progress;
                yield return null;
            }

            SetRest();
        }

        private void OnDisable()
        {
            // A stopped animation must not leave the window shrunk or displaced.
            SetRest();
        }

        private void SetRest()
        {
            if (!hasRestPosition)
            {
                return;
            }
            appWindow.anchoredPosition = restPosition;
            appWindow.localScale = Vector3.one;
        }

        #endregion
    }
}
