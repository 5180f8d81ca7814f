/*
 * Applies one flag to two lists: first each listed object's active state, then each color
 * switcher. Because objects go first, a switcher's graphic inside a just-activated object is
 * already active when it is recolored.
 */
using UnityEngine;

namespace Syvadex.UI
{
    public class UIMultiColorAndGameobjectSwitcher : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] objectsToActivate;
        
        [SerializeField]
        private UIColorSwitcher[] colorSwitchers;

        public void SetActive(bool _state)
        {
            foreach (GameObject o in objectsToActivate)
            {
                o.SetActive(_state);
            }

            foreach (var c in colorSwitchers)
            {
                c.SwitchColor(_state);
            }
        }
    }
}
