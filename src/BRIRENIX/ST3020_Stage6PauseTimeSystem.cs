using UnityEngine;

namespace BRIRENIX
{
    /**
     * Class for the tutorial pause after starting Stage 5. It checks if the two endpoints are connected to controll the pause and unpause them.
     */
    public class ST3020_Stage6PauseTimeSystem : MonoBehaviour
    {
        public Transform EMTTilePostion;
        private T20232_EMTStage6TileInstance emtTileInstance;
        
        public T20232_EMTStage6TileInstance GetEMTStage6TileInstance()
        {
            if (emtTileInstance != null)
            {
                return emtTileInstance;
            }
            // The instance is cached only once it is found. Until then the lookup runs on every
            // call.
            if (M1010_ObjectTileInstances.instance.GetObjectInstance(EMTTilePostion.position) is T20232_EMTStage6TileInstance emtStage6TileInstance)
            {
                emtTileInstance = emtStage6TileInstance;
            }

            return emtTileInstance;
        }

        protected void OnEnable()
        {
            E1010_Events.OnRedispatch.Register(Unpause);
            E1010_Events.OnConnectionCreated.Register(OnNewConnection);
            // Time is paused as soon as this object is enabled and stays paused until both
            // endpoints are connected or a redispatch happens.
            E1010_Events.PauseTimeSystem.Invoke(true);
        }

        protected void OnDisable()
        {
            E1010_Events.OnRedispatch.Unregister(Unpause);
            E1010_Events.OnConnectionCreated.Unregister(OnNewConnection);
        }
        
        private void OnNewConnection(C2010_Connection _connection)
        {
           CheckIfReady();
        }


        private void CheckIfReady()
        {
            var instance = GetEMTStage6TileInstance();
            // A missing instance unpauses, so time cannot stay stuck paused.
            if (instance == null || instance.CheckIfEndpointsConnected())
            {
                E1010_Events.PauseTimeSystem.Invoke(false);
            }
            else
            {
                E1010_Events.PauseTimeSystem.Invoke(true);
            }
        }

        private void Unpause()
        {
            E1010_Events.PauseTimeSystem.Invoke( false);

        }
        
    }
}
