/*
 * Picks one of two Blueprint_Color assets from a flag and assigns it to a
 * UISetColorOfGraphicElement, whose setter applies the color at once or animates to it.
 */
using UnityEngine;

namespace Syvadex.UI
{
    public class UIColorSwitcher : MonoBehaviour
    {
        [SerializeField]
        private Blueprint_Color activeColor;
        
        [SerializeField]
        private Blueprint_Color inactiveColor;
        
        [SerializeField]
        private UISetColorOfGraphicElement elementToSet;

        public void SwitchColor(bool _active)
        {
            elementToSet.Color = _active ? activeColor : inactiveColor;
        }
    }
}
