/*
 * Holds a security and a climate count, each clamped between zero and its maximum, and shows their
 * combined share of the summed maxima on an optional percentage label and slider. Each increment
 * or decrement refreshes the display and then raises its matching event, even when the clamp left
 * the value unchanged; Reset only zeros the counts and refreshes.
 */
using System;
using Doozy.Engine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class SC1010_Score : MonoBehaviour
    {
        public int MaxSecurityScore = 25;
        public int MaxClimateScore = 1;
        public TextMeshProUGUI txt_Percent;
        public Slider bar_PointBar; // Reference to the progress bar in the UI

        private int securityScore;
        private int climateScore;

        public void UpdateScore()
        {
            // Update the progress bar to reflect the current score
            float _percent = ((float) (securityScore  + climateScore) / (MaxClimateScore + MaxSecurityScore));
            // Example: security 5 and climate 1 with maxima 25 and 1 give 6/26, about 0.2308, so
            // the label reads roughly 23.08% without rounding. When both maxima are zero, the
            // float division gives NaN or infinity instead of throwing.
            if (txt_Percent != null)
                txt_Percent.text = (100* _percent) + "%";
            if (bar_PointBar != null)
                bar_PointBar.value = _percent; 
        }

        public void IncrementSecurity()
        {
            securityScore = Math.Min(securityScore + 1,MaxSecurityScore);
            UpdateScore();
            E1010_Events.OnIncrementSecurity.Invoke();
        }
        public void DecrementSecurity()
        {
            securityScore = Math.Max(0, securityScore - 1);
            UpdateScore();
            E1010_Events.OnDecrementSecurity.Invoke();
        }

        public void IncrementClimate()
        {
            climateScore = Math.Min(climateScore + 1, MaxClimateScore);
            UpdateScore();
            E1010_Events.OnIncrementClimate.Invoke();
        }
        public void DecrementClimate()
        {
            climateScore = Math.Max(0, climateScore - 1);
            UpdateScore();
            E1010_Events.OnDecrementClimate.Invoke();
        }
        public void Reset()
        {
            securityScore = 0;
            climateScore = 0;
            UpdateScore();  // Optional: Update the progress bar after resetting
        }
    }
}
