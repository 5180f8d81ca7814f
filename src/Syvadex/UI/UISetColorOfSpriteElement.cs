/*
 * Tints this object's SpriteRenderer with a Blueprint_Color's red, green and blue, keeping its
 * alpha, whenever the Color property is assigned or inspector values change.
 */
using UnityEngine;

namespace Syvadex.UI
{
    public class UISetColorOfSpriteElement : MonoBehaviour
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
        private SpriteRenderer spriteRendererComponent;


        void OnValidate()
        { 
            SetColor();
        }
        
        
        void SetColor()
        {
            if (GetComponent<SpriteRenderer>() != null)
            {
                spriteRendererComponent = GetComponent<SpriteRenderer>();

                if (color != null)
                {
                    // Unlike the Graphic version, there is no animation path; the color changes
                    // immediately.
                    spriteRendererComponent.color = new Color(color.color.r, color.color.g, color.color.b, spriteRendererComponent.color.a);
                }
                else
                {
                    // Without a color the sprite falls back to white after a warning, and alpha is
                    // kept as in the normal path.
                    Debug.LogWarning(
                        "<b><color=#dbce3a>Missing color reference!</color></b>",
                        gameObject);
                    spriteRendererComponent.color = new Color(1, 1, 1, spriteRendererComponent.color.a);
                }
            }
            else
            {
                // A missing SpriteRenderer only logs a warning; nothing is recolored.
                Debug.LogWarning(
                    "<b><color=#dbce3a>SetColorOfSpriteElement needs a SpriteRenderer Component!</color></b>",
                    gameObject);
            }
        }
    }
}
