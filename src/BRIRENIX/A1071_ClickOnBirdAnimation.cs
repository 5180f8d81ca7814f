/*
 * Bird that spins and speeds up its flight when clicked, then returns to the default flight speed
 * one second later.
 */
using System.Collections;
using UnityEngine;

namespace BRIRENIX
{
    public class A1071_ClickOnBirdAnimation : A1070_ClickOnAnimation
    {
        public float defaultFlightSpeed => 
            G3020_SettingsManager.GetSettings().birdDefaultSpeed.Value;
        
        public float quickFlightSpeed => 
            G3020_SettingsManager.GetSettings().birdOnClickSpeed.Value;
        /// <summary>
        /// The setting is inverted into the animator's WaitTime; e.g. 0.5 gives 2, and zero or a
        /// negative value gives 1000.
        /// </summary>
        public float waitTime => 
            G3020_SettingsManager.GetSettings().birdWaitTime.Value <= 0 ? 1000 : 1 / G3020_SettingsManager.GetSettings().birdWaitTime.Value;


        public Animator BirdAnimator;
        public Animator FlightAnimator;

        private void OnEnable()
        {
            FlightAnimator.SetFloat("Speed", defaultFlightSpeed);
            FlightAnimator.SetFloat("WaitTime", waitTime);
        }

        protected override void PlayAnimation()
        { 
            BirdAnimator.Play("BirdSpin");
            FlightAnimator.SetFloat("Speed", quickFlightSpeed);
            // The base call only logs the click; the speed reset then follows after a one-second
            // wait.
            base.PlayAnimation();
            StartCoroutine(WaitAndSpeedDown());
        }

        private IEnumerator WaitAndSpeedDown()
        {
            yield return new WaitForSeconds(1);
            FlightAnimator.SetFloat("Speed", defaultFlightSpeed);
        }
    }
}
