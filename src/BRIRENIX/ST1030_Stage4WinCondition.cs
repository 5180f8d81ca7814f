/*
 * Handles winning stage 4. Any sent control setting that changed the PV or the charger reports the
 * configured mission as accomplished. When the base mission check passes, a win pop-up appears
 * after a delay. Closing that pop-up either offers the next stage with a later option, if stage 6
 * is active, or shows the restart pop-up.
 */
using System.Collections;
using Doozy.Engine.Settings;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace BRIRENIX
{
    public class ST1030_Stage4WinCondition : ST1010_MissionWinCondition
    {
        private bool changedPV;
        private bool changedCharging;
        private UIPopup stageCompletePopUp;
        private UIPopup toSmartgridPopUp;
        public P2020_TutorialDoozyPopUp WinPopUp;
        public UI2010_Restart successPopUp;
        public MI1030_Mission missionToAccomplish;
        private bool displayed;
        public float delayBeforeShow = 5;

        protected override void OnEnable()
        {
            base.OnEnable();
            // The flags restart on each enable, so an earlier change does not carry over.
            changedPV = false;
            changedCharging = false;
            displayed = false;
            E1010_Events.OnControlSettingsSendDone.Register(CheckWinCondition);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            E1010_Events.OnControlSettingsSendDone.Unregister(CheckWinCondition);
        }

        private void CheckWinCondition(bool _pvChanged, bool _chargerChanged, bool _pvIsOn, int _chargerValue, int _chargerMax)
        {
            if (_pvChanged)
                changedPV = true;
            if (_chargerChanged)
                changedCharging = true;
            // Once either change has been seen, every later send reports the mission again, even
            // if it changed nothing.
            if (changedPV == false && changedCharging == false)
                return;
            E1010_Events.OnMissionAccomplished.Invoke(missionToAccomplish);
        }

        protected override void OnStageDone()
        {
            // These guards stop a second win sequence: the win pop-up's hasShownPopUp flag is set,
            // a sequence has already started, or the stage-complete pop-up is showing.
            if(WinPopUp.hasShownPopUp) return;
            if(displayed) return;
            //Close other popups
            if (stageCompletePopUp != null && stageCompletePopUp.Visibility == VisibilityState.Showing) return;
            var popUp = UIPopup.LastShownPopup;
            if (popUp != null)
            {
                popUp.Hide(false);
            }
            // Set before the delay, so stage-done events during the wait start no second
            // coroutine.
            displayed = true;
            StartCoroutine(WaitAndShowWinPopUp());  
        }


        
        IEnumerator WaitAndShowWinPopUp()
        {
            yield return new WaitForSeconds(delayBeforeShow);
            E1010_Events.CloseAllWindows.Invoke();
            WinPopUp.Show();
            // Registered once per coroutine run; the stage 6 setting is read when the pop-up
            // hides, not when it shows.
            WinPopUp.onHidePopUp.Register(() =>
            {
                if (G3020_SettingsManager.GetSettings().stage6IsActive.Get())
                {
                    stageCompletePopUp = UIPopup.GetPopup("Stage5Complete");
                    // Callbacks are passed in button order: the first button loads the next stage,
                    // the second defers.
                    stageCompletePopUp.Data.SetButtonsCallbacks(new UnityAction[] { NextStage, Later }); // contains 2 callbacks 
                    stageCompletePopUp.Show(false);
                    displayed = true;
                }
                else
                {
                    successPopUp.ShowRestartPopUp();
                }
            });
        }

        public void Later()
        {
            stageCompletePopUp.Hide(false);
            toSmartgridPopUp = UIPopup.GetPopup("ToSmartgrid");
            toSmartgridPopUp.Data.SetButtonsCallbacks(new UnityAction[] { NextStage}); // contains 1 callbacks 
            toSmartgridPopUp.Show(false);
        }

        public void NextStage()
        {
            // Either pop-up may never have been fetched, because NextStage can come from the first
            // pop-up or the deferred one.
            if (stageCompletePopUp != null)
                stageCompletePopUp.Hide(false);
            if (toSmartgridPopUp != null)
                toSmartgridPopUp.Hide(false);
            E1010_Events.OnLoadNextStage.Invoke();
        }
        
    }
}
