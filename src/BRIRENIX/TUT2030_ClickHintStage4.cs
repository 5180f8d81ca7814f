/*
 * Shows a click hint on StartTile after a long delay from settings, once a level starts or the EMT
 * app is closed. Opening the app cancels the countdown and hides the hint.
 */
using System.Collections;
using UnityEngine;

namespace BRIRENIX
{
    public class TUT2030_ClickHintStage4 : MonoBehaviour
    {
        public T3010_TilePosition StartTile;

        int secondsToWaitBeforeShow => G3020_SettingsManager.GetSettings().clickHintShowTimeLong.Value;

        private void OnEnable()
        {
            E1010_Events.OnLevelStart.Register(StartAnimation);
            E1010_Events.EMTAppOpened.Register(HideTip);
            E1010_Events.EMTAppClosed.Register(StartAnimation);
        }

        private void OnDisable()
        {
            E1010_Events.OnLevelStart.Unregister(StartAnimation);
            E1010_Events.EMTAppOpened.Unregister(HideTip);
            E1010_Events.EMTAppClosed.Unregister(StartAnimation);
            StopAllCoroutines();
            E1010_Events.HideClickHint.Invoke();
        }

        /// <summary>
        /// Hides the current hint and restarts the countdown, so only one timer is pending at a
        /// time.
        /// </summary>
        private void StartAnimation()
        {
            E1010_Events.HideClickHint.Invoke();
            StopAllCoroutines();
            StartCoroutine(WaitBeforeShow());
        }

        IEnumerator WaitBeforeShow()
        {
            yield return new WaitForSeconds(secondsToWaitBeforeShow);

            // The app view is checked again after the wait, so the hint is not shown over an open
            // app.
            if (!APP3010_EmtAppView.isActive)
            {
                E1010_Events.ShowClickHint.Invoke(StartTile.Get);
            }
        }

        void HideTip()
        {
            E1010_Events.HideClickHint.Invoke();
            StopAllCoroutines();
        }
    }
}
