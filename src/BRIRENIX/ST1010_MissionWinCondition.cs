using UnityEngine;

namespace BRIRENIX
{

    /// <summary>
    /// Checks the mission log if all MissionEntries of that mission have been fulfilled.
    /// If that is the case, trigger OnStageAccomplished to set the appropriate win state that this level is done.
    /// </summary>
    /// 
    public class ST1010_MissionWinCondition : MonoBehaviour
    {
        public int stage;

        protected virtual void OnEnable()
        {
            E1010_Events.OnMissionLogUpdated.Register(CheckWinState);
        }

        protected virtual void OnDisable()
        {
            E1010_Events.OnMissionLogUpdated.Unregister(CheckWinState);
        }

        /// <summary>
        /// Finished missions of every stage up to this one are checked, not only this stage's own
        /// missions.
        /// </summary>
        protected void CheckWinState()
        {
            if (MI1010_MissionManager.instance.AreStageMissionsDoneUpTo(stage))
                OnStageDone();
        }

        protected virtual void OnStageDone()
        {
            E1010_Events.OnStageDone.Invoke();
        }
    }
}
