/*
 * Singleton that keeps mission completion flags in its model's dictionary. Accomplished and
 * unaccomplished events update the flags, and stage loads reset them. It answers per-stage
 * completion queries. It also raises the mission-log-show event from a toggle and turns the toggle
 * group off when the log is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class MI1010_MissionManager : MonoBehaviour
    {
        public static MI1010_MissionManager instance;

        public ToggleGroup logSelectionGroup;

        public MI1020_MissionModel model;
        /// <summary>
        /// Goes through the singleton instance, so it works only after some manager's Awake has
        /// run.
        /// </summary>
        public static Dictionary<string, bool> Missions => instance.model.Missions;

        private void Awake()
        {
            // The first manager to wake wins; later ones destroy their whole GameObject.
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Debug.Log($"Double Singleton - destroy {gameObject.name}");
                Destroy(gameObject);
            }
        }
        
        private void OnEnable()
        {
            E1010_Events.OnStageLoaded.Register(StageLoaded);
            E1010_Events.OnMissionAccomplished.Register(MissionAccomplished);
            E1010_Events.OnMissionUnaccomplished.Register(MissionUnaccomplished);
            E1010_Events.CloseMissionLog.Register(CloseMissionLog);
        }

        private void OnDisable()
        {
            E1010_Events.OnStageLoaded.Unregister(StageLoaded);
            E1010_Events.OnMissionAccomplished.Unregister(MissionAccomplished);
            E1010_Events.OnMissionUnaccomplished.Unregister(MissionUnaccomplished);
            E1010_Events.CloseMissionLog.Unregister(CloseMissionLog);
        }

        private int GetCurrentStage()
        {
            return ST4100_StageManager.GetCurrentStage().stageNumber;
        }

        private void MissionAccomplished(MI1030_Mission _mission)
        {
            Debug.Log("MissionAccomplished" + _mission.missionID);

            // The history is a set, so OnNewMissionAccomplished fires once per ID for the model's
            // lifetime, even if the mission is later unaccomplished and done again.
            if (!model.MissionHistory.Contains(_mission.missionID))
            {
                model.MissionHistory.Add(_mission.missionID);
                E1010_Events.OnNewMissionAccomplished.Invoke(_mission);
            }

            // The indexer throws KeyNotFoundException for an ID not in the dictionary; the log
            // update fires only on a false-to-true change.
            if (model.Missions[_mission.missionID] == false)
            {
                model.Missions[_mission.missionID] = true;
                E1010_Events.OnMissionLogUpdated.Invoke();
            }
        }

        private void MissionUnaccomplished(MI1030_Mission _mission)
        {
            // Reading first makes an unknown ID throw, because the setter alone would add it as a
            // new key.
            _ = model.Missions[_mission.missionID];
            model.Missions[_mission.missionID] = false;

            // Raised even when the mission was already false.
            E1010_Events.OnMissionLogUpdated.Invoke();
        }

        private void StageLoaded()
        {
            int stage = GetCurrentStage();
            foreach (var mission in model.avalaibleMissions)
            {
                // Missions below the current stage count as done, and the rest are reset: in stage
                // 3, levels 1 and 2 become true and level 3 false.
                model.Missions[mission.missionID]=mission.level<stage;
            }
        }
        
        public bool AreStageMissionsDone(int _stage)
        {
            // All returns true for an empty sequence, so a stage with no missions counts as done.
            return model.avalaibleMissions.Where(mission => mission.level == _stage).All(mission => model.Missions[mission.missionID]);
        }

        /// <summary>
        /// Includes the given stage itself as well as every earlier level.
        /// </summary>
        public bool AreStageMissionsDoneUpTo(int _stage)
        {
            return model.avalaibleMissions.Where(mission=>mission.level<=_stage).All(mission => model.Missions[mission.missionID]);
        }

        public int GetDoneMissionCount()
        {
            return model.Missions.Values.Count(isDone => isDone);
        }

        /// <summary>
        /// Used in the inspector for the toggle of the mission log button. The log is opened once the toggle is turned on (toggle to test)
        /// </summary>
        /// <param name="_isOn"></param>
        public void OnTogglesChanged(bool _isOn)
        {
            // Turning the toggle off raises nothing; closing goes through CloseMissionLog.
            if (_isOn)
            {
                E1010_Events.OnMissionLogShow.Invoke();
            }
        }

        private void CloseMissionLog()
        {
            // Clearing every toggle in the group leaves the log button off.
            if (logSelectionGroup != null)
            {
                logSelectionGroup.SetAllTogglesOff();
            }
        }

    }
}
