/*
 * Shows and hides tutorial pop-ups in response to E1010_Events while enabled, using the Doozy
 * pop-up manager base. Before the base sets up a new pop-up, the one set up last is hidden. Both
 * auto-hide durations come from the same popUpAutoHideTime setting. A sequential group shows its
 * current pop-up and moves on to the next when that one hides.
 */
using Syvadex;
using Syvadex.PopUps;
using UnityEngine;

namespace BRIRENIX {
    public class P2010_TutorialDoozyPopupManager : ASyvadexDoozyPopUpManager<P2020_TutorialDoozyPopUp>
    {
        private P2020_TutorialDoozyPopUp lastShown;

        protected override int autoHideTime()
        {
            return G3020_SettingsManager.GetSettings().popUpAutoHideTime.Get();
        }
        
        /// <summary>
        /// This returns the same setting as autoHideTime, so the long and normal auto-hide
        /// durations are always equal.
        /// </summary>
        protected override int longAutoHideTime()
        {
            return G3020_SettingsManager.GetSettings().popUpAutoHideTime.Get();
        }

        private void OnEnable()
        {
            E1010_Events.ShowTutorialPopUp.Register(ShowPopUp);
            E1010_Events.HideTutorialPopUp.Register(HidePopUp);
            E1010_Events.ShowSequentialTutorialPopUp.Register(ShowSequentialPopUps);
        }

        private void OnDisable()
        {
            E1010_Events.ShowTutorialPopUp.Unregister(ShowPopUp);
            E1010_Events.HideTutorialPopUp.Unregister(HidePopUp);
            E1010_Events.ShowSequentialTutorialPopUp.Unregister(ShowSequentialPopUps);
        }

        protected override void InitPopUp(P2020_TutorialDoozyPopUp _popUp)
        {
            // The pop-up set up last is hidden before the new one is set up, and the new one
            // becomes the pop-up to hide next time.
            if (lastShown != null)
            {
                HidePopUp(lastShown);
            }
            lastShown = _popUp;
            
            base.InitPopUp(_popUp);
        }

        private void ShowSequentialPopUps(P2030_SequentialTutorialDoozyPopUps _popUps)
        {
            var popUp = _popUps.popUps[_popUps.currentPopUp];
            // ShowNext is registered on the hide event, so closing the current pop-up advances the
            // group.
            popUp.onHidePopUp.Register(_popUps.ShowNext);
            ShowPopUp(popUp);
        }
    }
}
