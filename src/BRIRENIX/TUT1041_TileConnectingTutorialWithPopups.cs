/*
 * Extends the blinking connection tutorial with map pop-ups: a start pop-up while a step runs, and
 * an end pop-up when it completes. The tutorial only advances after the player closes that end
 * pop-up. The pop-up lists are indexed by the step index, so they must have an entry for each step
 * that starts. It also raises the tutorial-done event once at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using Random = UnityEngine.Random;

namespace BRIRENIX
{
    public class TUT1041_TileConnectingTutorialWithPopups : TUT1040_TileConnectingTutorialBlinking
    {
        public List<P5021_TutorialMapPopUp> startMapPopUps = new List<P5021_TutorialMapPopUp>();
        public List<P5021_TutorialMapPopUp> endMapPopUps = new List<P5021_TutorialMapPopUp>();

        /// <summary>
        /// Waits one frame, then two seconds, before the first step.
        /// </summary>
        protected override IEnumerator WaitAndShow()
        {
            yield return null;
            yield return new WaitForSeconds(2);
            NextStep();
        }

        /// <summary>
        /// Steps skipped by NextStep never reach this, so their start pop-ups are not shown.
        /// </summary>
        protected override void OnStartStep(TutorialStep _step)
        {
            base.OnStartStep(_step);
            startMapPopUps[currentTutorialStep].Show();
        }

        /// <summary>
        /// Does not call the base, so the index stays on the finished step until the end pop-up is
        /// hidden. That keeps the later StopBlinking and EndStepPopUpClosed on the same index.
        /// </summary>
        protected override void OnStepDone(TutorialStep _step)
        {
            startMapPopUps[currentTutorialStep].Hide();
            P5021_TutorialMapPopUp popUp = endMapPopUps[currentTutorialStep];
            popUp.Show();
            popUp.onHidePopUp.Register(EndStepPopUpClosed);
        }

        /// <summary>
        /// Stopping coroutines keeps a pending WaitAndShow from also calling NextStep. The handler
        /// is unregistered before advancing, so later hides of this pop-up do nothing. The base
        /// OnStepDone then moves to the next step.
        /// </summary>
        protected virtual void EndStepPopUpClosed()
        {
            StopAllCoroutines();
            TutorialStep step = tutorialSteps[currentTutorialStep];
            endMapPopUps[currentTutorialStep].onHidePopUp.Unregister(EndStepPopUpClosed);
            base.OnStepDone(step);
        }

        /// <summary>
        /// The check comes before the base call, because the base sets allDoneShown and the event
        /// must fire only on the first call.
        /// </summary>
        protected override void AllDone()
        {
            if (allDoneShown)
            {
                return;
            }

            base.AllDone();
            E1010_Events.OnTutorialDone.Invoke();
        }
    }
}
