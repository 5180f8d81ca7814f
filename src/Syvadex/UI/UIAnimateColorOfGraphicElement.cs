/*
 * Fades a sibling Graphic's red, green and blue from a given start color to a Blueprint_Color
 * target over animationDuration seconds, leaving alpha untouched. Animate stops any fade still
 * running before starting a new coroutine, so only the latest request drives the color.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Syvadex.UI
{
    [RequireComponent(typeof(UISetColorOfGraphicElement))]
    public class UIAnimateColorOfGraphicElement : MonoBehaviour
    {
        private Blueprint_Color targetColor;
        private Color startColor;

        [SerializeField] private float animationDuration;

        [SerializeField] private UISetColorOfGraphicElement setColorComponent;
        private Graphic graphicComponent;

        private Coroutine animationCoroutine;


        public void Animate(Color _startColor, Blueprint_Color _targetColor)
        {
            startColor = _startColor;
            targetColor = _targetColor;
            graphicComponent = GetComponent<Graphic>();


            if (graphicComponent != null)
            {
                if (animationCoroutine != null)
                {
                    StopCoroutine(animationCoroutine);
                }

                animationCoroutine = StartCoroutine(_Animate());
            }
        }
        

        private IEnumerator _Animate()
        {
            float remappedTime;

            // Time accumulates by deltaTime each frame. A duration of 0 or less skips the loop,
            // and the final assignment sets the target at once, which also keeps Remap from
            // dividing by zero.
            for (float i = 0; i < animationDuration; i += Time.deltaTime)
            {
                // Example: 0.25 s into a 0.5 s fade gives (0.25 - 0) * (1 - 0) / (0.5 - 0) = 0.5.
                remappedTime = Remap(i, 0, animationDuration, 0f, 1f);

                graphicComponent.color = new Color(
                    Mathf.Lerp(startColor.r, targetColor.color.r, remappedTime),
                    Mathf.Lerp(startColor.g, targetColor.color.g, remappedTime),
                    Mathf.Lerp(startColor.b, targetColor.color.b, remappedTime),
                    graphicComponent.color.a);

                yield return new WaitForSeconds(0);
            }

            // Snaps to the exact target, since the last loop step stops short of 1.
            graphicComponent.color = new Color(targetColor.color.r, targetColor.color.g, targetColor.color.b,
                graphicComponent.color.a);
        }


        public float Remap(float value, float low1, float high1, float low2, float high2)
        {
            return low2 + (value - low1) * (high2 - low2) / (high1 - low1);
        }
    }
}
