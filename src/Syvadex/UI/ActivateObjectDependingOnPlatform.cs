/*
 * Turns its GameObject on or off in Awake and whenever inspector values change; the active state
 * follows the windows flag, and editorOnly forces it off.
 */
using UnityEngine;

namespace Syvadex.UI
{
    public class ActivateObjectDependingOnPlatform : MonoBehaviour
    {
        public bool editorOnly;
        public bool ios;
        public bool android;
        public bool windows;
        public bool macOS;

        void Awake()
        {
            SetObject();
        }

        void OnValidate()
        {
            SetObject();
        }
        
        
        void SetObject()
        {
            gameObject.SetActive(windows);

            if (editorOnly)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
