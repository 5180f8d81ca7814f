/*
 * Sets the log button by stage and by the number of EMT connections. It is checked again on enable
 * and whenever a connection is created or removed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class APP3131_LogButtonActivator : MonoBehaviour
    {
        public Button btn_Log;
        public int neededConnections = 2;
        public int StageNumber = 1;
        private void OnEnable()
        {
            E1010_Events.OnConnectionCreated.Register(SetButtonState);
            E1010_Events.OnConnectionRemoved.Register(SetButtonState);
            SetButtonState();
        }

        private void OnDisable()
        {
            E1010_Events.OnConnectionCreated.Unregister(SetButtonState);
            E1010_Events.OnConnectionRemoved.Unregister(SetButtonState);
        }

        protected void SetButtonState(C2010_Connection _connection)
        {
            SetButtonState();
        }

        protected void SetButtonState()
        {
            int currentStage = ST4100_StageManager.GetCurrentStage().stageNumber;

            // Any stage after StageNumber enables the button outright. At exactly StageNumber it
            // needs at least neededConnections correct and ready EMT connections. With the
            // defaults 1 and 2: stage 2 enables it, stage 1 needs two such connections, and stage
            // 0 never enables it.
            btn_Log.interactable =
                StageNumber < currentStage
                ||
                (StageNumber <= currentStage
                && neededConnections <= C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfType(typeof(T1023_EMTTile))); 
        }

    }
}
