/*
 * Shows or hides the blinking animation of the meter selection button whenever
 * OnBlinkMeterSelectionButton fires, and listens only while this object is enabled.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class APP3090_ShowBlinkingMeterSelectionButton : MonoBehaviour
    {
        public GameObject blinkingButtonAnim;

        private void OnEnable()
        {
            APP1020_ApplicationEvents.OnBlinkMeterSelectionButton.Register(SetBlinking);
        }
        private void OnDisable()
        {
            APP1020_ApplicationEvents.OnBlinkMeterSelectionButton.Unregister(SetBlinking);
        }
        private void SetBlinking(bool _isOn)
        {
            blinkingButtonAnim.SetActive(_isOn);
        }
    }
}
