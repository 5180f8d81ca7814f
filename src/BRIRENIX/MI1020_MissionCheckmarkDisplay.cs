/*
 * Shows a checkmark for one mission. The description text is set once on Awake. The checkmark is
 * synced from the manager's flags on enable. After that, accomplished and unaccomplished events
 * for this mission toggle it, and stage loads reset it by level.
 */
using Syvadex.i18n;
using UnityEngine;

namespace BRIRENIX
{
    public class MI1020_MissionCheckmarkDisplay : MonoBehaviour
    {
        public GameObject Check;
        public SyvadexI18nText Description;
        public MI1030_Mission mission;
        public Animator anim_Check;

        private void Awake()
        {
            // Without an assigned mission the description is left as it is.
            if (mission != null) { Description.SetSectionAndLine(mission.translation); }
        }

        private void OnEnable()
        {
            // ContainsKey keeps the indexer from throwing for missions the manager does not know.
            if (mission != null && MI1010_MissionManager.Missions.ContainsKey(mission.missionID))
                Check.SetActive(MI1010_MissionManager.Missions[mission.missionID]);
            E1010_Events.OnStageLoaded.Register(ResetMission);
            E1010_Events.OnMissionAccomplished.Register(MissionAccomplished);
            E1010_Events.OnMissionUnaccomplished.Register(MissionUnaccomplished);
        }

        private void OnDisable()
        {
            E1010_Events.OnStageLoaded.Unregister(ResetMission);
            E1010_Events.OnMissionAccomplished.Unregister(MissionAccomplished);
            E1010_Events.OnMissionUnaccomplished.Unregister(MissionUnaccomplished);
        }

        private void MissionAccomplished(MI1030_Mission _mission)
        {
            // Missions are compared by reference, and the check must be off, so repeated events do
            // not replay the animation.
            if (!Check.activeSelf && _mission == mission)
            {
                SetCheckmark(true);
            }
        }
        
        public void SetCheckmark(bool _on)
        {
            Check.SetActive(_on);
            if (_on)
            {
                // Only switching on plays the animation; switching off just hides the check.
                anim_Check.Play(("anim_Check"));
            }
        }

        private void MissionUnaccomplished(MI1030_Mission _mission)
        {
            if (Check.activeSelf && _mission == mission)
            {
                SetCheckmark(false);
            }
        }
        
        /// <summary>
        /// Stage load clears the check, except for missions of earlier levels, which the manager
        /// marks done.
        /// </summary>
        private void ResetMission()
        {
            // A checkmark with no mission is always turned off here.
            Check.SetActive(mission != null && mission.level < ST4100_StageManager.GetCurrentStage().stageNumber);
        }
    }
}
