/*
 * Shows either pvOn or pvOff to reflect the PV state, updating only on settings events that have
 * the PV flag set.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class C4060_PVSettingsIndicator : MonoBehaviour
    {
        public GameObject pvOn, pvOff;

        public bool state = false;

        private void OnEnable()
        {
            E1010_Events.OnControlSettingsSendDone.Register(SetIndicator);
            // Replays the stored state with the PV flag set, so the indicator matches state before
            // any event arrives.
            SetIndicator(true, false, state, 0, 0);
        }

        private void OnDisable()
        {
            E1010_Events.OnControlSettingsSendDone.Unregister(SetIndicator);
        }

        private void SetIndicator(bool _pvChanged, bool _chargerChanged, bool _pvIsOn, int _chargerValue, int _chargerMax)
        {
            // Events that changed only the charger leave the indicator as it is.
            if (!_pvChanged)
            {
                return;
            }
            state = _pvIsOn;
            pvOn.SetActive(_pvIsOn);
            pvOff.SetActive(!_pvIsOn);
        }
    }

}
