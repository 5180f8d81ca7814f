/*
 * Counts seconds without key or touch input and escalates in steps. It raises an action-recall
 * event at timeTillActionRecall, shows a timeout popup with a countdown at the warning time, and
 * restarts at the logout time. Checks run only when the rounded elapsed time changes, so they
 * happen at most once per whole second. Any input resets everything, except while the warning is
 * showing, when only the popup's buttons can restart or reset.
 */
#region NameSpaces

using System;
using Doozy.Engine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#endregion

namespace BRIRENIX
{
    public class TS2010_NoActionTimer : MonoBehaviour
    {
        public int timeTillActionRecall = 30;

        private float noActionTime;
        private int noActionTimeInt;
        private int lastTimeInt;
        private bool showingWarning;
        private bool showingActionRecall;
        private UIPopup restartPopUp;

        public int timeTillWarning
        {
            get { return G3020_SettingsManager.GetSettings().autoLogOutWarningTime.Get(); }
        }

        private int timeTillLogout
        {
            get { return G3020_SettingsManager.GetSettings().autoLogOutTime.Get(); }
        }

        #region MonoBehaviour

        private void Update()
        {
            // While the warning is shown, input does not reset the timer, so the countdown keeps
            // running until a popup button is used.
            if (Input.anyKey || Input.touches.Length > 0)
            {
                if (!showingWarning)
                {
                    ResetTimer();
                    return;
                }
            }

            noActionTime += Time.deltaTime;
            // Example with warning at 45 and logout at 60: a check runs at about 44.5 s (rounded
            // 45, too early for the warning), and the next at about 45.5 s (rounded 46) shows the
            // popup with 60 - 46 = 14.
            noActionTimeInt = Mathf.RoundToInt(noActionTime);
            if (noActionTimeInt != lastTimeInt)
            {
                CheckTimer();
            }

            lastTimeInt = noActionTimeInt;
        }

        #endregion

        #region privateMethods

        private void CheckTimer()
        {
            // The logout check comes first and returns, so reaching the logout time restarts with
            // no further warning update.
            if (noActionTime >= timeTillLogout)
            {
                ResetTimer();
                TimerEnd();
                return;
            }

            if (noActionTime >= timeTillActionRecall && !showingActionRecall)
            {
                ActionRecall();
            }

            if (noActionTime >= timeTillWarning && !showingWarning)
            {
                ShowWarning();
            }
            else if (showingWarning)
            {
                UpdateWarningTime();
            }
        }

        private void TimerEnd()
        {
            Restart();
        }

        private void ShowWarning()
        {
            showingWarning = true;
            restartPopUp = UIPopup.GetPopup("NoActionTimeOut");
            // The first popup button restarts at once; the second resets the timer, which also
            // hides this popup.
            restartPopUp.Data.SetButtonsCallbacks(new UnityAction[]
            {
                Restart, ResetTimer
            });
            restartPopUp.Show(false);
            E1010_Events.UpdateNoActionTimer.Invoke(timeTillLogout - noActionTimeInt);
        }

        private void HideWarning()
        {
            showingWarning = false;
            restartPopUp?.Hide(false);
        }

        private void UpdateWarningTime()
        {
            E1010_Events.UpdateNoActionTimer.Invoke(timeTillLogout - noActionTimeInt);
        }

        private void Restart()
        {
            E1010_Events.OnRestart.Invoke();
        }

        private void ResetTimer()
        {
            // Zeroing lastTimeInt as well means the next check waits until the rounded time
            // reaches 1 again.
            noActionTime = 0;
            noActionTimeInt = 0;
            lastTimeInt = 0;

            HideWarning();
            showingActionRecall = false;
        }

        private void ActionRecall()
        {
            showingActionRecall = true;
            E1010_Events.OnActionRecall.Invoke();
        }

        #endregion
    }
}
