/*
 * Shows the log line belonging to the current stage by activating the GameObject whose Level
 * matches the stage number and deactivating all the others. It remembers whether a line is
 * visible, so a stage load while visible swaps in the new stage's line.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Displays the mission log line for the current stage.
    /// </summary>
    public class MI1040_MissionLogLineDisplay : MonoBehaviour
    {
        public List<ST4130_LevelLine> levelLines;
        private bool isShowing;
    
        private void OnEnable()
        {
            E1010_Events.OnStageLoaded.Register(StageLoaded);
        }

        private void OnDisable()
        {
            E1010_Events.OnStageLoaded.Unregister(StageLoaded);
        }
    
        private static int GetCurrentStage()
        {
            return ST4100_StageManager.GetCurrentStage().stageNumber;
        }

        public void ShowLine(bool _showLine, int _level)
        {
            isShowing = _showLine;
            foreach (var levelLine in levelLines)
            {
                // Every entry is set, so lines for other levels are switched off, and passing
                // false hides them all; entries that share a level are shown together.
                levelLine.LineObject.SetActive(levelLine.Level == _level && _showLine);
            }
        }

        public void ShowCurrentLine(bool _showLine)
        {
            ShowLine(_showLine, GetCurrentStage());
        }
    
        /// <summary>
        /// Does nothing while hidden, so loading a stage never brings up a line by itself.
        /// </summary>
        private void StageLoaded()
        {
            if (isShowing)
                ShowCurrentLine(true);
        }
    }

    [System.Serializable]
    public class ST4130_LevelLine
    {
        public int Level;
        public GameObject LineObject;
    }
}
