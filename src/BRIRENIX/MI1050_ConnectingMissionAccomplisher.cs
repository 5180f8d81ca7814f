/*
 * Marks one mission done when a connection between the two configured tiles is created and is
 * correct and ready. It marks the mission undone when such a connection is removed.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class MI1050_ConnectingMissionAccomplisher : MonoBehaviour
    {
        public T1020_ObjectTile startTile;
        public T1020_ObjectTile targetTile;
        public MI1030_Mission mission;
        
        protected void OnEnable()
        {
            E1010_Events.OnConnectionCreated.Register(CheckAccomplished);
            E1010_Events.OnConnectionRemoved.Register(CheckUnaccomplished);
        }

        protected void OnDisable()
        {
            E1010_Events.OnConnectionCreated.Unregister(CheckAccomplished);
            E1010_Events.OnConnectionRemoved.Unregister(CheckUnaccomplished);
        }
        
        private void CheckAccomplished(C2010_Connection _connection)
        {
            // Tiles are matched by their object names, not by reference.
            if (_connection.IsConnectionOfTiles(startTile.name, targetTile.name)
                && _connection.IsCorrectAndReady())
            {
                E1010_Events.OnMissionAccomplished.Invoke(mission);
            }
        }

        private void CheckUnaccomplished(C2010_Connection _connection)
        {
            // Removal does not check correctness, so removing any connection between these tiles
            // unmarks the mission.
            if (_connection.IsConnectionOfTiles(startTile.name, targetTile.name))
            {
                E1010_Events.OnMissionUnaccomplished.Invoke(mission);
            }
        }

    }
}
