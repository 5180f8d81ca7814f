using UnityEngine;
using System.Collections.Generic;

namespace BRIRENIX
{
    // Stage 1 win condition. This class is derived from the ST1010_MissionWinCondition class and is
    // responsible for checking the win condition for stage 1 of the game. It contains functionality to start
    // when all missions done on stage 1 are completed.
    public class ST1011_Stage1WinCondition : ST1010_MissionWinCondition
    {
        private bool stageDone;
        public List<TUT1020_TutorialPopUpOpener> tutorialPopUpOpeners = new List<TUT1020_TutorialPopUpOpener>();

        protected override void OnEnable()
        {
            base.OnEnable();

            foreach (var tutorialPopUpOpener in tutorialPopUpOpeners)
            {
                tutorialPopUpOpener.TutorialMapPopUp.onHidePopUp.Register(CheckState);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            foreach (var tutorialPopUpOpener in tutorialPopUpOpeners)
            {
                tutorialPopUpOpener.TutorialMapPopUp.onHidePopUp.Unregister(CheckState);
            }
        }

        /// <summary>
        /// Finishes only once every listed tutorial popup has been hidden at least once and the
        /// missions are done. An empty list counts as all hidden.
        /// </summary>
        private void CheckState()
        {
            var allPopUpsHidden = true;

            foreach (var tutorialPopUpOpener in tutorialPopUpOpeners)
            {
                if (!tutorialPopUpOpener.TutorialMapPopUp.hasHiddenPopUp)
                {
                    allPopUpsHidden = false;
                }
            }

            if (allPopUpsHidden && stageDone)
            {
                base.OnStageDone();
            }
        }

        /// <summary>
        /// Only records that the missions are done. The real finish waits until the tutorials have
        /// also been hidden, whichever happens last.
        /// </summary>
        protected override void OnStageDone()
        {
            stageDone = true;
            CheckState();
        }
    }
}
