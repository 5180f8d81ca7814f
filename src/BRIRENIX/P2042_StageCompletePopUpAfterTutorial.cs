/*
 * Holds back the stage-complete pop-up until every listed tutorial map pop-up has been hidden.
 * OnStageDone only arms a flag. CheckState runs at that point and again each time one of the
 * tutorial pop-ups hides. Once all of them are hidden, it closes all windows and shows the win
 * pop-up straight away, without the base delay. The win pop-up is shown at most once per
 * component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX {
    public class P2042_StageCompletePopUpAfterTutorial : P2041_StageCompletePopUp
    {
        public List<TUT1020_TutorialPopUpOpener> tutorialPopUpOpeners = new List<TUT1020_TutorialPopUpOpener>();
        
        /// <summary>
        /// This flag is set when the stage is done. Tutorial pop-ups that hide before then do not
        /// show the win pop-up.
        /// </summary>
        private bool showWinPopUp;
        /// <summary>
        /// This stops a second show when more hide events arrive after all the tutorial pop-ups are
        /// hidden.
        /// </summary>
        private bool hasShownWinPopUp;

        protected override void OnEnable()
        {
            base.OnEnable();
            foreach(var tutorialPopUpOpener in tutorialPopUpOpeners)
            {
                tutorialPopUpOpener.TutorialMapPopUp.onHidePopUp.Register(CheckState);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            foreach(var tutorialPopUpOpener in tutorialPopUpOpeners)
            {
                tutorialPopUpOpener.TutorialMapPopUp.onHidePopUp.Unregister(CheckState);
            }
        }

        protected override void ShowWinPopUp()
        {
            if (WinPopUp.hasShownPopUp == true)
            {
                return;
            }

            showWinPopUp = true;
            CheckState();
        }

        private void CheckState()
        {
            if (showWinPopUp == false)
            {
                return;
            }
            
            var allPopUpsHidden = true;
            foreach(var tutorialPopUpOpener in tutorialPopUpOpeners)
            {
                // An opener whose pop-up has never been hidden holds the win back. An empty list
                // counts as all hidden.
                if (tutorialPopUpOpener.TutorialMapPopUp.hasHiddenPopUp == false)
                {
                    allPopUpsHidden = false;
                }
            }

            if (allPopUpsHidden == true && hasShownWinPopUp == false)
            {
                hasShownWinPopUp = true;
                // Unlike the base, this closes windows instead of making them invisible, yet
                // accepting or declining still raises MakeWindowsVisibleAgain.
                E1010_Events.CloseAllWindows.Invoke();
                
                WinPopUp.Show();
                WinPopUp.onAcceptPopUp.Register(OnAcceptedPopUp);
                WinPopUp.onDeclinePopUp.Register(OnDeclinePopUp);
            }
        }
    }
}
