/*
 * Mission asset holding the ID that keys the manager's dictionaries, a level compared with stage
 * numbers, and a description reference.
 */
using Syvadex.i18n;
using UnityEngine;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "mission_", menuName = "BRIRENIX/Mission", order = 0)]
    public class MI1030_Mission : ScriptableObject
    {
        public string missionID;
        public int level;
        public SyvadexI18nReference translation;
    }
}
