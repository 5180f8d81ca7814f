/*
 * Stage 3 is reported done only once the mission check has passed and the tutorial-done event has
 * arrived, in either order; each event sets its flag and rechecks both.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class ST1012_Stage3WinCondition : ST1010_MissionWinCondition
    {
        private bool stageDone;
        /// <summary>
        /// Neither flag is reset when the component is disabled.
        /// </summary>
        private bool tutorialDone;

        protected override void OnEnable()
        {
            base.OnEnable();
            E1010_Events.OnTutorialDone.Register(TutorialDone);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            E1010_Events.OnTutorialDone.Unregister(TutorialDone);
        }

        private void TutorialDone()
        {
            tutorialDone = true;
            CheckState();
        }

        protected override void OnStageDone()
        {
            stageDone = true;
            CheckState();
        }

        private void CheckState()
        {
            if (stageDone && tutorialDone)
            {
                base.OnStageDone();
            }
        }
    }
}
