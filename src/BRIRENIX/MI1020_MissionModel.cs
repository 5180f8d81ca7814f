/*
 * Holds the available missions and, on Awake, builds the ID-to-done dictionary with every mission
 * false. It also keeps a set of IDs that were ever accomplished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX
{
    public class MI1020_MissionModel : MonoBehaviour
    {
        public List<MI1030_Mission> avalaibleMissions = new List<MI1030_Mission>();
        /// <summary>
        /// Counts dictionary entries, which match the available missions once Awake has run.
        /// </summary>
        public int MissionCount => Missions.Count;

        public Dictionary<string, bool> Missions = new Dictionary<string, bool>();
        public HashSet<string> MissionHistory = new HashSet<string>();

        private void Awake()
        {
            // The dictionary is rebuilt on Awake, discarding earlier contents; Add throws on
            // duplicate mission IDs.
            Missions = new Dictionary<string, bool>();
            foreach (var mission in avalaibleMissions)
            {
                Missions.Add(mission.missionID, false);
            }
        }
    }
}
