/*
 * Tutorial step that opens after enough meter tile connections. It checks each new
 * correct-and-ready connection, other than one between the step's own two objects, against
 * neededMeterTiles, the state of the start object's instance and the base show rules. When all
 * pass, it shows the tutorial, opens the start object and closes the target object by world
 * position. Completing the task closes the start object.
 */
namespace BRIRENIX
{
    public class TUT1015_BlinkOnMeterTileConnected : TUT1010_ShowBlinking
    {
        public int neededMeterTiles;
        public bool showMeterTileSuccess;

        protected override void OnEnable()
        {
            base.OnEnable();

            E1010_Events.OnConnectionCreated.Register(OnConnectionCreated);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            E1010_Events.OnConnectionCreated.Unregister(OnConnectionCreated);
        }

        private void OnConnectionCreated(C2010_Connection _connection)
        {
            if (_connection.IsConnectionOfTiles(GetStartObjectGuid(), GetTargetObjectGuid()))
            {
                return;
            }

            if (!_connection.IsCorrectAndReady())
            {
                return;
            }

            // Example with neededMeterTiles 3: a count of 2 returns early, while 3 or more
            // continues.
            if (C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfType(typeof(T1021_MeterTile)) <
                neededMeterTiles)
            {
                return;
            }

            //return if BuildingSupplyPoint is not constructed
            if (!M1010_ObjectTileInstances.instance.GetObjectInstance(ObjectStartPosition).IsActive)
            {
                return;
            }

            if (!ShouldShow())
            {
                return;
            }

            ShowTutorial();
            E1010_Events.OnOpenObjectAtWorldSpace.Invoke(ObjectStart.position);
            E1010_Events.OnCloseObjectAtWorldSpace.Invoke(ObjectTarget.position);
        }

        protected override void TaskComplete()
        {
            base.TaskComplete();
            E1010_Events.OnCloseObjectAtWorldSpace.Invoke(ObjectStart.position);
        }
    }
}
