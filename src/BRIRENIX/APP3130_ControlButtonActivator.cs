/*
 * Makes the control button interactable only when the current stage has reached allowedStage and
 * four device connections are correct and ready. The state is recomputed when the object is
 * enabled and on each connection change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    /// <summary>
    /// Aktiviert den Control-Button, wenn der Stage an dieser Stelle groesser / gleich dem Button ist
    /// Und wenn alle notwendigen Connections vorhanden sind.
    /// </summary>
    public class APP3130_ControlButtonActivator : MonoBehaviour
    {
        public Button btn_Control;

        public int allowedStage = 4;
        private void OnEnable()
        {
            E1010_Events.OnConnectionsChanged.Register(SetButtonState);
            SetButtonState();
        }

        private void OnDisable()
        {
            E1010_Events.OnConnectionsChanged.Unregister(SetButtonState);
        }

        public void SetButtonState()
        {
            // A stage change on its own does not call this method; the stage is read only on
            // enable or on a connection change.
            bool correctStage = ST4100_StageManager.GetCurrentStage().stageNumber >= allowedStage;

            // The four pairs needed are SMGW to EMT, SMGW to control box, GWA to EMT and GWA to
            // SMGW; if any one is missing, the button is disabled.
            bool hasEmtConnection = C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfTypes(typeof(T1022_SMGWTile), typeof(T1023_EMTTile));
            bool hasCBConnection = C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfTypes(typeof(T1022_SMGWTile), typeof(T1026_ControlBoxTile));
            bool hasGwaEmtConnection = C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfTypes(typeof(T1025_GWATile), typeof(T1023_EMTTile));
            bool hasGWAConnection = C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfTypes(typeof(T1025_GWATile), typeof(T1022_SMGWTile));

            btn_Control.interactable = correctStage && hasEmtConnection && hasCBConnection && hasGwaEmtConnection && hasGWAConnection;
        }

    }
}
