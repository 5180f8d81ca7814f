/*
 * Activates a UI click hint after a long delay from settings, at most once over the component's
 * lifetime. The countdown can start on enable or be started from elsewhere.
 */
using System.Collections;
using UnityEngine;

namespace BRIRENIX
{
    public class TUT2030_ClickHintDisplayUI : MonoBehaviour
    {
        public GameObject clickHint;
        private bool hasShown;

        int secondsToWaitBeforeShow => G3020_SettingsManager.GetSettings().clickHintShowTimeLong.Value;
        public bool startOnEnable = true;


        /// <summary>
        /// Hide runs after StartCountDown and does not stop the coroutine, so the hint still
        /// appears when the wait ends.
        /// </summary>
        private void OnEnable()
        {
            if (startOnEnable)
            {
                StartCountDown();
            }
            Hide();
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Calling this more than once runs several countdowns, but Show acts only the first time.
        /// </summary>
        public void StartCountDown()
        {
            StartCoroutine(WaitBeforeShow());
        }

        IEnumerator WaitBeforeShow()
        {
            yield return new WaitForSeconds(secondsToWaitBeforeShow);
            Show();
        }

        /// <summary>
        /// hasShown is never reset, so once shown, later countdowns and re-enables do nothing until
        /// Hide is called separately.
        /// </summary>
        public void Show()
        {
            if (hasShown)
            {
                return;
            }

            hasShown = true;
            clickHint.SetActive(true);
        }

        public void Hide()
        {
            clickHint.SetActive(false);
        }
    }
}
