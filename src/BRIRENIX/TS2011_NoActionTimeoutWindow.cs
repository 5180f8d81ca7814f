/*
 * Shows the remaining seconds before an automatic restart, updated by each UpdateNoActionTimer
 * event while this object is enabled; values sent while it is disabled are missed.
 */
#region NameSpaces

using TMPro;
using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class TS2011_NoActionTimeoutWindow : MonoBehaviour
    {
        public TextMeshProUGUI txt_Timer;
        #region MonoBehaviour

        private void OnEnable()
        {
            E1010_Events.UpdateNoActionTimer.Register(UpdateTimer);
        }

        private void OnDisable()
        {
            E1010_Events.UpdateNoActionTimer.Unregister(UpdateTimer);
        }

        #endregion

        public void UpdateTimer(int _remainingSeconds)
        {
            txt_Timer.text = _remainingSeconds.ToString();
        }
    }
}
