/*
 * Lets a text-box pop-up close itself, either when Hide is called or when CloseAllWindows fires
 * while the object is enabled. Hide deactivates the object and then raises the event passed to
 * Init with the stored cell position. Before Init, the event is null, so Hide only deactivates.
 */
using Syvadex.Events;
using UnityEngine;

namespace BRIRENIX {
    public class P1031_HideTextBoxPopUp : MonoBehaviour
    {
        private Vector3Int tilePosition;
        private SyvadexEvent<Vector3Int> closeEvent;
        
        private void OnEnable()
        {
            E1010_Events.CloseAllWindows.Register(Hide);
        }
        
        private void OnDisable()
        {
            E1010_Events.CloseAllWindows.Unregister(Hide);
        }

        public void Init(Vector3Int _position, SyvadexEvent<Vector3Int> _closeEvent)
        {
            tilePosition = _position;
            closeEvent = _closeEvent;
        }


        public void Hide()
        {
            gameObject.SetActive(false);
            closeEvent?.Invoke(tilePosition);
        }
    }
}
