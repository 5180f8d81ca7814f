using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Syvadex.i18n
{
    /// <summary>
    /// A simple toggle switch that turns the translation edit mode on and off
    /// </summary>
    public class SyvadexI18nEditModeToggle : MonoBehaviour,IPointerClickHandler
    {
        #region Public Fields
        /// <summary>
        /// GameObject representing the toggle's ON state
        /// </summary>
        public GameObject OnState;
        /// <summary>
        /// GameObject representing the toggle's OFF state
        /// </summary>
        public GameObject OffState;
        /// <summary>
        /// Is the toggle currently on or off?
        /// </summary>
        [Tooltip("Is the toggle currently on or off?")]
        [SerializeField]
        private bool isOn;

        #endregion

        #region Methods

        /// <summary>
        /// State is pulled from SyvadexI18n on each enable, so the serialized isOn is overwritten
        /// and the toggle matches edit mode whenever it is shown.
        /// </summary>
        private void OnEnable()
        {
            bool isEdit = SyvadexI18n.instance.isEditMode;
            // This sets the field directly rather than calling Set, so enabling the toggle never
            // calls SetEditMode.
            isOn = isEdit;
            OnState.SetActive(isEdit);
            OffState.SetActive(!isEdit);
        }

        /// <summary>
        /// Used internally to change the toggle's on/off state
        /// </summary>
        /// <param name="value">The value to set the on/off state to</param>
        private void Set(bool value)
        {
            if (isOn == value)
            {
                return;
            }

            isOn = value;
            
            SyvadexI18n.instance.SetEditMode(isOn);

            OnState.SetActive(isOn);
            OffState.SetActive(!isOn);
        }
        #endregion

        #region Interface Implementation

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Only left clicks toggle; right and middle clicks are ignored.
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            Set(!isOn);
        }
        #endregion
    }
}
