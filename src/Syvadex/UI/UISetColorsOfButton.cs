/*
 * Tints a button's own Graphic with one of five Blueprint_Color assets, chosen by a state that
 * pointer and selection events drive. It also dims the listed content graphics while the button is
 * not interactable. Start records each content graphic's original color. Update polls
 * Button.interactable and, on a change, either restores those colors and returns to Normal or
 * drops them to half alpha and switches to Disabled. Pointer and selection events change the state
 * only while the button is interactable, and every state change goes through SetColor, which keeps
 * the Graphic's alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Syvadex.UI
{
    [RequireComponent(typeof(Button))]
    [RequireComponent(typeof(Graphic))]
    public class UISetColorsOfButton : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IPointerDownHandler,
        IPointerUpHandler, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// Starts as Normal, the enum's first value, until an event or Update changes it.
        /// </summary>
        private ButtonStates buttonState;

        [SerializeField] private Graphic[] buttonContent;

        [SerializeField]
        private Blueprint_Color colorNormal;

        [SerializeField]
        private Blueprint_Color colorHighlighted;

        [SerializeField]
        private Blueprint_Color colorPressed;

        [SerializeField]
        private Blueprint_Color colorSelected;

        [SerializeField]
        private Blueprint_Color colorDisabled;
        
        /// <summary>
        /// Filled in Start; a Graphic listed twice in buttonContent makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<Graphic, Color> buttonContentOriginalColor = new Dictionary<Graphic, Color>();
        /// <summary>
        /// Starts true, so a button that begins non-interactable is switched to Disabled on its
        /// first Update.
        /// </summary>
        private bool interactableBefore = true;

        /// <summary>
        /// Each color property reapplies the color for the current state at once, whether or not
        /// the changed color belongs to that state.
        /// </summary>
        public Blueprint_Color ColorNormal
        {
            get => colorNormal;
            set
            {
                colorNormal = value;
                SetColor();
            }
        }
        public Blueprint_Color ColorHighlighted
        {
            get => colorHighlighted;
            set
            {
                colorHighlighted = value;
                SetColor();
            }
        }
        public Blueprint_Color ColorPressed
        {
            get => colorPressed;
            set
            {
                colorPressed = value;
                SetColor();
            }
        }
        public Blueprint_Color ColorSelected
        {
            get => colorSelected;
            set
            {
                colorSelected = value;
                SetColor();
            }
        }
        public Blueprint_Color ColorDisabled
        {
            get => colorDisabled;
            set
            {
                colorDisabled = value;
                SetColor();
            }
        }

        private Graphic graphicComponent;
        private Button buttonComponent;


        void OnValidate()
        {
            // Refreshes the cached components first because SetColor writes to graphicComponent.
            GetComponents();
            SetColor();
        }


        void Start()
        {
            GetComponents();
            // Rebuilt from scratch so the map holds exactly the current buttonContent colors.
            buttonContentOriginalColor.Clear();
            foreach (var graphic in buttonContent)
            {
                buttonContentOriginalColor.Add(graphic, graphic.color);
            }
            
            SetColor();
        }


        void Update()
        {
            //when interactable changes state
            if (buttonComponent.interactable != interactableBefore)
            {
                if (buttonComponent.interactable)
                {
                    buttonState = ButtonStates.Normal;
                    foreach (var entry in buttonContentOriginalColor)
                    {
                        entry.Key.color = entry.Value;
                    }
                }
                else
                {
                    buttonState = ButtonStates.Disabled;
                    foreach (var entry in buttonContentOriginalColor)
                    {
                        // Alpha is fixed at 0.5 whatever it was, so an original alpha of 1 and one
                        // of 0.2 both show as 0.5; re-enabling restores the stored value.
                        entry.Key.color = new Color(entry.Value.r, entry.Value.g, entry.Value.b, .5f);
                    }
                }
                
                SetColor();
            }

            // Stored every frame so the block above runs once per change, not every frame.
            interactableBefore = buttonComponent.interactable;
        }


        void GetComponents()
        {
            graphicComponent = GetComponent<Graphic>();
            buttonComponent = GetComponent<Button>();
        }


        void SetColor()
        {
            // White is the fallback when the current state's color asset is unassigned.
            Color newColor = new Color(1, 1, 1);

            switch (buttonState)
            {
                case ButtonStates.Normal:
                    if (colorNormal != null)
                    {
                        newColor = colorNormal.color;
                    }

                    break;
                case ButtonStates.Highlighted:
                    if (colorHighlighted != null)
                    {
                        newColor = colorHighlighted.color;
                    }

                    break;
                case ButtonStates.Pressed:
                    if (colorPressed != null)
                    {
                        newColor = colorPressed.color;
                    }

                    break;
                case ButtonStates.Selected:
                    if (colorSelected != null)
                    {
                        newColor = colorSelected.color;
                    }

                    break;
                case ButtonStates.Disabled:
                    if (colorDisabled != null)
                    {
                        newColor = colorDisabled.color;
                    }

                    break;
            }

            // Only red, green and blue change; alpha stays as the Graphic had it.
            graphicComponent.color = new Color(newColor.r, newColor.g, newColor.b, graphicComponent.color.a);
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            // Ignored while not interactable, so hover or focus changes cannot overwrite the
            // Disabled color.
            if (buttonComponent.interactable)
            {
                buttonState = ButtonStates.Normal;
                SetColor();
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (buttonComponent.interactable)
            {
                buttonState = ButtonStates.Highlighted;
                SetColor();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (buttonComponent.interactable)
            {
                buttonState = ButtonStates.Pressed;
                SetColor();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (buttonComponent.interactable)
            {
                // Releasing goes to Normal, not Highlighted, even if the pointer is still over the
                // button.
                buttonState = ButtonStates.Normal;
                SetColor();
            }
        }

        public void OnSelect(BaseEventData eventData)
        {
            if (buttonComponent.interactable)
            {
                buttonState = ButtonStates.Selected;
                SetColor();
            }
        }

        public void OnDeselect(BaseEventData eventData)
        {
            if (buttonComponent.interactable)
            {
                buttonState = ButtonStates.Normal;
                SetColor();
            }
        }

        /// <summary>
        /// Disabled is set only from Update, never by pointer or selection events.
        /// </summary>
        enum ButtonStates
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }
    }
}
