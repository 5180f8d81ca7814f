using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace BRIRENIX
{
    /// <summary>
    /// Builds one button per meter each time it is enabled; subclasses say which gateway and
    /// which of its meters are listed.
    /// </summary>
    public abstract class APP1060_SetMeterButtons : MonoBehaviour
    {
        #region Variables

        public Button meterButtonPrefab;
        public Transform buttonParent;

        /// <summary>
        /// Runs when any meter button is pressed, e.g. to show the next screen.
        /// </summary>
        public UnityEvent onMeterSelected = new UnityEvent();

        private readonly List<Button> meterButtons = new List<Button>();

        #endregion

        #region Overridables

        /// <summary>
        /// Null means there is nothing to list.
        /// </summary>
        protected abstract List<T2021_MeterTileInstance> GetMeterList(T2022_SMGWTileInstance _smgw);

        protected abstract T2022_SMGWTileInstance GetSMGW();

        #endregion

        #region Unity Methods

        protected virtual void OnEnable()
        {
            SetButtons();
        }

        #endregion

        #region Buttons

        public void SetButtons()
        {
            foreach (Button button in meterButtons)
            {
                Destroy(button.gameObject);
            }
            meterButtons.Clear();

            List<T2021_MeterTileInstance> meters = GetMeterList(GetSMGW());
            if (meters == null)
            {
                return;
            }

            foreach (T2021_MeterTileInstance meter in meters)
            {
                Button button = Instantiate(meterButtonPrefab, buttonParent);
                // Numbered names keep each button reachable by name.
                button.name = meterButtonPrefab.name + meterButtons.Count;

                TextMeshProUGUI label = button.GetComponentInChildren<TextMeshProUGUI>();
                if (label != null)
                {
                    label.text = meter.meterDisplayID;
                }

                button.onClick.AddListener(onMeterSelected.Invoke);
                meterButtons.Add(button);
            }
        }

        #endregion
    }
}
