/*
 * Adds a Stage2Done trigger for the base mission check; when the missions up to this stage are
 * done, the stage-done event is raised, the same as in the base class.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class ST1020_Stage2WinCondition : ST1010_MissionWinCondition
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            E1010_Events.Stage2Done.Register(OnStage2Done);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            E1010_Events.Stage2Done.Unregister(OnStage2Done);
        }

        private void OnStage2Done()
        {
            CheckWinState();
        }

        protected override void OnStageDone()
        
        {
            E1010_Events.OnStageDone.Invoke();
        }
    }
}
