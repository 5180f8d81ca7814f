/*
 * Keeps the stage header and the per-stage progress images in step with the stage manager and the
 * mission state. It redraws on enable, on each stage load and on each mission-log update. It also
 * toggles the sixth-stage container when enabled and whenever settings change. Stage number 0
 * shows the intro label with no number; any other stage shows the level label and its stage name.
 */
#region NameSpaces

using System.Collections.Generic;
using Syvadex.i18n;
using TMPro;
using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class ST4030_StageDisplay : MonoBehaviour
    {
        public SyvadexI18nReference i18n_Level;
        public SyvadexI18nReference i18n_Intro;
        public SyvadexI18nText txt_StageLabelDisplay;
        public TextMeshProUGUI txt_StageNumberDisplay;

        /// <summary>
        /// Indexed by stage position: entry i belongs to stage number i+1, so each list needs at
        /// least GetStageCount() entries.
        /// </summary>
        public List<GameObject> fullImages;
        public List<GameObject> partialImages;
        public GameObject ctn_stage6Object;
        #region MonoBehaviour

        private void OnEnable()
        {
            E1010_Events.OnStageLoaded.Register(UpdateDisplay);
            E1010_Events.OnMissionLogUpdated.Register(UpdateDisplay);
            E1010_Events.OnSettingsChanged.Register(SetStage6Image);
            UpdateDisplay();
            SetStage6Image();
        }

        private void OnDisable()
        {
            E1010_Events.OnStageLoaded.Unregister(UpdateDisplay);
            E1010_Events.OnMissionLogUpdated.Unregister(UpdateDisplay);
            E1010_Events.OnSettingsChanged.Unregister(SetStage6Image);
        }

        #endregion

        #region privateMethods

        private void UpdateDisplay()
        {
            BRIRENIXStage currentStage = ST4100_StageManager.GetCurrentStage();

            if (currentStage.stageNumber == 0)
            {
                txt_StageLabelDisplay.SetSectionAndLine(i18n_Intro);
                txt_StageNumberDisplay.text = "";
            }
            else
            {
                txt_StageLabelDisplay.SetSectionAndLine(i18n_Level);
                txt_StageNumberDisplay.text = currentStage.stageName.ToString();
            }

         
            // Example with current stage 3: images 0, 1 and 2 (stages 1 to 3) show full or partial
            // by mission completion, and images 3 onward are hidden because i+1 exceeds 3. When
            // stage 6 is off, GetStageCount is one lower and the last index is left untouched.
            for (int i = 0; i < ST4100_StageManager.GetStageCount(); i++) //each level
            {
                if (i + 1 > currentStage.stageNumber) //if stage has not started
                {
                    fullImages[i].SetActive(false);
                    partialImages[i].SetActive(false);
                }
                else if (MI1010_MissionManager.instance.AreStageMissionsDone(i + 1)) //if stage is completed
                {
                    fullImages[i].SetActive(true);
                    partialImages[i].SetActive(false);
                }
                else //if stage is partially completed
                {
                    fullImages[i].SetActive(false);
                    partialImages[i].SetActive(true);
                }
            }
        }

        private void SetStage6Image()
        {
            ctn_stage6Object.SetActive(G3020_SettingsManager.GetSettings().stage6IsActive.Get());
        }

        #endregion
    }
}
