/*
 * Holds at most one pending score description per channel, climate and security, and opens it only
 * when the player activates that channel. Popups raise their own show and hide events. ShowPopUp
 * stores the popup as the channel's current one and starts that channel's blinking image, but does
 * not open it. ActivateSecurityPopUp and ActivateClimatePopUp then open or close the current
 * popup. Reset runs on a reset event or a map change: it hides both current popups, forgets them
 * and stops both blinks.
 */
using Syvadex.PopUps;
using UnityEngine;

namespace BRIRENIX
{
    public class P3010_ScoreDescriptionPopUpManager
        : ASyvadexDoozyPopUpManager<P3020_ScoreDescriptionPopUp>
    {
        private P3020_ScoreDescriptionPopUp currentSecurityPopUp;
        private P3020_ScoreDescriptionPopUp currentClimatePopUp;
        public GameObject img_securityBlinkingAnimation;
        public GameObject img_climateBlinkingAnimation;

        /// <summary>
        /// The normal and the long auto-hide time both come from the same settings value.
        /// </summary>
        protected override int autoHideTime()
        {
            return G3020_SettingsManager.GetSettings().popUpAutoHideTime.Get();
        }

        protected override int longAutoHideTime()
        {
            return G3020_SettingsManager.GetSettings().popUpAutoHideTime.Get();
        }

        private void OnEnable()
        {
            E1010_Events.ShowScorePopUp.Register(ShowPopUp);
            E1010_Events.HideScorePopUp.Register(HidePopUp);
            E1010_Events.ResetScorePopups.Register(Reset);
            E1010_Events.OnMapChange.Register(Reset);
        }

        private void OnDisable()
        {
            E1010_Events.ShowScorePopUp.Unregister(ShowPopUp);
            E1010_Events.HideScorePopUp.Unregister(HidePopUp);
            E1010_Events.ResetScorePopups.Unregister(Reset);
            E1010_Events.OnMapChange.Unregister(Reset);
        }

        /// <summary>
        /// Hiding first lets the hide event still receive each popup. Clearing the fields
        /// afterwards stops the next ShowPopUp from rejecting the same popup as a duplicate.
        /// </summary>
        private void Reset()
        {
            currentSecurityPopUp?.Hide();
            currentClimatePopUp?.Hide();
            currentSecurityPopUp = null;
            currentClimatePopUp = null;
            img_securityBlinkingAnimation.SetActive(false);
            img_climateBlinkingAnimation.SetActive(false);
        }

        protected void ShowPopUp(
            P3020_ScoreDescriptionPopUp _popUp,
            bool _isClimatePopUp
        )
        {
            // A show-once popup that has already been shown is dropped. Sending the popup already
            // pending in either channel again changes nothing.
            if (_popUp.hasShownPopUp && _popUp.onlyShowOnce)
                return;
            if (_popUp == currentClimatePopUp || _popUp == currentSecurityPopUp)
                return;

            if (_isClimatePopUp)
            {
                // The channel's previous popup is hidden only while it has an open instance. It is
                // then replaced, so each channel keeps only the newest request.
                if (currentClimatePopUp?.popupInstance != null)
                    currentClimatePopUp.Hide();
                currentClimatePopUp = _popUp;
                img_climateBlinkingAnimation.SetActive(true);
            }
            else
            {
                if (currentSecurityPopUp?.popupInstance != null)
                    currentSecurityPopUp.Hide();
                currentSecurityPopUp = _popUp;
                img_securityBlinkingAnimation.SetActive(true);
            }
        }

        public void ActivateSecurityPopUp()
        {
            if (currentSecurityPopUp == null)
                return;
            // Works as a toggle: an open popup is closed; otherwise the blink stops and the popup
            // is opened through the inherited single-argument ShowPopUp.
            if (currentSecurityPopUp.popupInstance != null)
                currentSecurityPopUp.Hide();
            else
            {
                img_securityBlinkingAnimation.SetActive(false);
                ShowPopUp(currentSecurityPopUp);
            }
        }

        public void ActivateClimatePopUp()
        {
            if (currentClimatePopUp == null)
                return;
            if (currentClimatePopUp.popupInstance != null)
                currentClimatePopUp.Hide();
            else
            {
                img_climateBlinkingAnimation.SetActive(false);
                ShowPopUp(currentClimatePopUp);
            }
        }
    }
}
