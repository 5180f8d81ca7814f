/*
 * Shows the stage-complete pop-up delayBeforeShow seconds after OnStageDone, and hides all other
 * windows while it is up. Accepting restores the windows and loads the next stage. Declining keeps
 * the current stage and restores the windows. The methods are virtual so that a subclass can
 * change when the pop-up appears.
 */
using System.Collections;
using UnityEngine;

namespace BRIRENIX {
    public class P2041_StageCompletePopUp : MonoBehaviour
    { 
        public P2020_TutorialDoozyPopUp WinPopUp;
        public float delayBeforeShow;

        protected virtual void OnEnable()
        {
            E1010_Events.OnStageDone.Register(ShowWinPopUp);
        }

        protected virtual void OnDisable()
        {
            E1010_Events.OnStageDone.Unregister(ShowWinPopUp);
        }

        protected virtual void ShowWinPopUp()
        {
            // A pop-up that has already been shown is not shown again, so OnStageDone has no
            // effect after the first win.
            if (WinPopUp.hasShownPopUp == true)
            {
                return;
            }
            StartCoroutine(WaitAndShowPopUp());
        }

        protected virtual void OnAcceptedPopUp(GameObject _popUp)
        {
            E1010_Events.MakeWindowsVisibleAgain.Invoke();
            E1010_Events.OnLoadNextStage.Invoke();
        }
        
        protected virtual void OnDeclinePopUp(GameObject _popUp)
        {
            E1010_Events.OnStageStay.Invoke();
            E1010_Events.MakeWindowsVisibleAgain.Invoke();
        }

        private IEnumerator WaitAndShowPopUp()
        {
            // WaitForSeconds counts scaled time, so a time scale of zero holds the pop-up back.
            yield return new WaitForSeconds(delayBeforeShow);
            E1010_Events.MakeAllWindowsInvisible.Invoke();
            WinPopUp.Show();
            WinPopUp.onAcceptPopUp.Register(OnAcceptedPopUp);
            WinPopUp.onDeclinePopUp.Register(OnDeclinePopUp);
        }
    }
}
