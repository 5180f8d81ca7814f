/*
 * Runs a control-settings round trip. OpenControlConnection marks the EMT-to-gateway link
 * immutable and opens it. SendControlSettingsData caches the chosen values and sends one package
 * along that link. OnControlSignalSendDone then sends a package to each matching control box, and
 * OnSendToControlBoxDone closes that link and writes the cached values into the box. smgwInstance
 * is set only by OpenControlConnection, so that call must come before any send or any call to
 * MakeConnectionsImmutable.
 */
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Opens the EMT-to-gateway link, forwards control settings from the gateway to matching
    /// control boxes and applies them when each package arrives.
    /// </summary>
    public class C4050_SendControlSettings : MonoBehaviour
    {
        public APP3040_EMTAppModel model;
        public GameObject ControlSignalPackage;

        private T2022_SMGWTileInstance smgwInstance;
        private C2010_Connection currentConnection;

        /// <summary>
        /// Cached by SendControlSettingsData and read by the later callbacks. A second send before
        /// earlier deliveries finish overwrites the values those deliveries apply.
        /// </summary>
        private bool sendPv, sendCharger, pvIsOn;
        private int chargerChargeValue;
        private int chargerMax;

        private void OnEnable()
        {
            APP1020_ApplicationEvents.OnOpenControlConnection.Register(OpenControlConnection);
            APP1020_ApplicationEvents.OnSendControlSettings.Register(SendControlSettingsData);
            APP1020_ApplicationEvents.OnCloseControlSetting.Register(CloseConnection);
        }

        private void OnDisable()
        {
            APP1020_ApplicationEvents.OnOpenControlConnection.Unregister(OpenControlConnection);
            APP1020_ApplicationEvents.OnSendControlSettings.Unregister(SendControlSettingsData);
            APP1020_ApplicationEvents.OnCloseControlSetting.Unregister(CloseConnection);
            CloseConnection();

        }

        public void OpenControlConnection()
        {
            // Assumes the current EMT has a connected gateway; a null result would fail on the
            // guid access below.
            smgwInstance = model.currentEmtInstance.GetConnectedSMGW();

            // A link left over from an earlier open has keepConnectionOpen cleared before it is
            // closed, and is then replaced.
            if (currentConnection != null)
            {
                currentConnection.keepConnectionOpen = false;
                currentConnection.Close(true);
            }

            currentConnection = C1010_ConnectionManager.instance.GetConnectionOfTiles(model.currentEmtInstance.guid, smgwInstance.guid);

            // The links are marked immutable before the open starts, so they are locked while the
            // animation runs.
            MakeConnectionsImmutable(true);
            currentConnection.Open(OnTLSConnectionOpenDone, smgwInstance, true);
            
        }

        private void OnTLSConnectionOpenDone(C2010_Connection _connection)
        {
            // The link stays open only after the open completes. CloseConnection clears this flag
            // again.
            _connection.keepConnectionOpen = true;
            APP1020_ApplicationEvents.OnShowControlView.Invoke();
        }

        private void SendControlSettingsData(bool _sendPv, bool _sendCharger, bool _pvIsOn, int _chargerChargeValue, int _chargerMax)
        {
            sendPv = _sendPv;
            sendCharger = _sendCharger;
            pvIsOn = _pvIsOn;
            chargerChargeValue = _chargerChargeValue;
            chargerMax = _chargerMax;

            // The package leaves from the EMT instance, and OnControlSignalSendDone continues the
            // chain once it has arrived.
            C3050_DataPackageSender.instance.CreateAndSendPackage(currentConnection, ControlSignalPackage, OnControlSignalSendDone, model.currentEmtInstance);
        }

        private void OnControlSignalSendDone(C2010_Connection _connection, GameObject _package)
        {
            foreach (var item in smgwInstance.connectedControlBox.Values)
            {
                // A box matches its own type or All. For example, sendPv true and sendCharger
                // false sends to PV and All boxes but not to Charger boxes. With both flags false,
                // nothing is sent.
                if ((sendPv && (item.controlBoxTile.controlBoxType == ControlBoxType.PV || item.controlBoxTile.controlBoxType == ControlBoxType.All))
                    || (sendCharger && (item.controlBoxTile.controlBoxType == ControlBoxType.Charger || item.controlBoxTile.controlBoxType == ControlBoxType.All)))
                {
                    C2010_Connection connectionControlToSMGW = C1010_ConnectionManager.instance.GetConnectionOfTiles(smgwInstance.guid, item.guid);
                    // The open has no callback, and the send is started straight after it.
                    connectionControlToSMGW.Open(null, smgwInstance, true);

                    C3050_DataPackageSender.instance.CreateAndSendPackage(connectionControlToSMGW, ControlSignalPackage, OnSendToControlBoxDone, smgwInstance);
                }
            }
        }

        private void OnSendToControlBoxDone(C2010_Connection _connection, GameObject _package)
        {

            // The box link is closed before the values are applied.
            _connection.Close(true);

            // The control box may sit at either end of the connection. If neither end is one,
            // nothing is applied and no event is raised.
            T2026_ControlBoxInstance controlBoxInstance = _connection.StartObject as T2026_ControlBoxInstance;
            if (controlBoxInstance == null)
            {
                controlBoxInstance = _connection.TargetObject as T2026_ControlBoxInstance;

                if(controlBoxInstance == null)
                {
                    return;
                }
            }

            // Each case raises OnControlSettingsSendDone with flags naming which kind changed. All
            // sets both values and both flags, while any other type applies nothing.
            switch (controlBoxInstance.controlBoxTile.controlBoxType)
            {
                case ControlBoxType.PV:
                    controlBoxInstance.PVIsOn = pvIsOn;

                    E1010_Events.OnControlSettingsSendDone.Invoke(true, false, pvIsOn, chargerChargeValue, chargerMax);
                    break;
                case ControlBoxType.Charger:
                    controlBoxInstance.charger = chargerChargeValue;

                    E1010_Events.OnControlSettingsSendDone.Invoke(false, true, pvIsOn, chargerChargeValue, chargerMax);
                    break;
                case ControlBoxType.All:
                    controlBoxInstance.charger = chargerChargeValue;
                    controlBoxInstance.PVIsOn = pvIsOn;

                    E1010_Events.OnControlSettingsSendDone.Invoke(true, true, pvIsOn, chargerChargeValue, chargerMax);
                    break;

                default:
                    break;
            }
        }

        public void CloseConnection()
        {
            // Returning early makes repeated calls, including the one from OnDisable, do nothing.
            // It also keeps MakeConnectionsImmutable from running before OpenControlConnection has
            // set smgwInstance.
            if(currentConnection == null)
            {
                return;
            }

            currentConnection.keepConnectionOpen = false;
            currentConnection.Close(true);
            // Clearing the field makes the next call return at the guard.
            currentConnection = null;

            MakeConnectionsImmutable(false);
        }
        /// <summary>
        /// Locks or unlocks the EMT-to-gateway link and the links to every PV, charger or All
        /// box, the same set OnControlSignalSendDone can send to.
        /// </summary>
        public void MakeConnectionsImmutable(bool _isImmutable)
        {
            // The link is looked up again by the two guids rather than taken from
            // currentConnection, so this works even after currentConnection is cleared.
            C1010_ConnectionManager.instance.GetConnectionOfTiles(model.currentEmtInstance.guid, smgwInstance.guid).isImmutable = _isImmutable;

            foreach (var item in smgwInstance.connectedControlBox.Values)
            {
                var controlBoxType = item.controlBoxTile.controlBoxType;
                if (controlBoxType == ControlBoxType.PV || controlBoxType == ControlBoxType.Charger || controlBoxType == ControlBoxType.All)
                {
                    C1010_ConnectionManager.instance.GetConnectionOfTiles(smgwInstance.guid, item.guid).isImmutable = _isImmutable;
                }
            }
        }
    }

}
