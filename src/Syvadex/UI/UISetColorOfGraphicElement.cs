/*
 * Applies a Blueprint_Color's red, green and blue to this object's Graphic while keeping the
 * Graphic's alpha. This happens when the Color property is assigned or when inspector values
 * change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Syvadex.UI
{
    public class UISetColorOfGraphicElement : MonoBehaviour
    {
        [SerializeField]
        private Blueprint_Color color;
        
        
        public Blueprint_Color Color
        {
            get => color;
            set
            {
                color = value;
                SetColor();
            }
        }
        private Graphic graphicComponent;


        void OnValidate()
        { 
            SetColor();
        }
        
        
        void SetColor()
        {
            if (GetComponent<Graphic>() != null)
            {
                graphicComponent = GetComponent<Graphic>();

                if (color != null)
                {
                    // The color is set directly in edit mode, when there is no animator component,
                    // or on an inactive object, where a coroutine cannot be started; otherwise the
                    // animator fades from the current color.
                    if (GetComponent<UIAnimateColorOfGraphicElement>() == null ||
                        !Application.isPlaying ||
                        !gameObject.activeInHierarchy)
                    {
                        graphicComponent.color = new Color(color.color.r, color.color.g, color.color.b,
                            graphicComponent.color.a);
                    }
                    else
                    {
                        GetComponent<UIAnimateColorOfGraphicElement>().Animate(graphicComponent.color, color);
                    }
                }
                else
                {
                    // A missing color resets the tint to white and keeps alpha.
                    graphicComponent.color = new Color(1, 1, 1, graphicComponent.color.a);
                }
            }
            else
            {
                Debug.LogWarning(
                    "<b><color=#dbce3a>SetColorOfGraphicElement needs a Graphic Component!</color></b>",
                    gameObject);
            }
        }
    }
}
