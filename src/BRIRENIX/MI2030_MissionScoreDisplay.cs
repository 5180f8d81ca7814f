/*
 * Shows the model's score as a percentage text and a slider fraction. It listens to updateScore
 * while enabled and redraws as soon as it is enabled, so it catches up on changes made while it
 * was off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class MI2030_MissionScoreDisplay : MonoBehaviour
    {
        public TextMeshProUGUI txt_Percent;
        public Slider bar_PointBar;
    
        public MI2020_MissionScoreModel model;
    
        private void OnEnable()
        {
            model.updateScore += UpdateScore;
            UpdateScore();
        }

        private void OnDisable()
        {
            model.updateScore -= UpdateScore;
        }

        public void UpdateScore()
        {
            if (model == null)
                return;

            // Example: a score of 3 out of 4 gives 0.75, shown as "75%" with the slider at 0.75; a
            // maximum of 0 makes the float division give NaN or infinity instead of throwing.
            var percentValue = (float) model.GetScore() / model.GetMaxScore();
            if (txt_Percent != null)
            {
                // Float ToString is unrounded, so a third shows as "33.33333%".
                txt_Percent.text = (100f*percentValue).ToString()+"%";
            }
            
            if (bar_PointBar != null)
                bar_PointBar.value = percentValue;
        }
    }
}
