/*
 * Specializes the tile configuration base for the GWA tile. It hooks the inherited SendConfig to
 * the SendGWAConfiguration event, opens its window by raising ShowGWAConfiguration, and, when
 * ConfigDone is called, marks the connection's gateway as configured before announcing the change.
 */
using BRIRENIX;
using UnityEngine;

namespace BRIRENIX
{
    public class C4041_GWAConfiguration : A_C4040_ATileConfiguration
    {
        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_model"> The connection manager model </param>
        /// <param name="_configPaketPrefab"> The paket prefab for the configuration </param>
        public C4041_GWAConfiguration(C1020_ConnectionManagerModel _model, GameObject _configPaketPrefab) : base(_model, _configPaketPrefab)
        {

        }
        #endregion

        #region Events
        public override void RegisterIncomingEvents()
        {
            // UnregisterIncomingEvents removes this same delegate, so the two calls must stay
            // paired.
            E1010_Events.SendGWAConfiguration.Register(SendConfig);
        }

        public override void UnregisterIncomingEvents()
        {
            E1010_Events.SendGWAConfiguration.Unregister(SendConfig);
        }

        #endregion

        #region Callbacks

        protected override void ShowConfigWindow(C2010_Connection _connection)
        {
            E1010_Events.ShowGWAConfiguration.Invoke(_connection);

        }

        protected override void ConfigDone(C2010_Connection _connection, GameObject _paket)
        {
            // The done event is raised first. OnSMGWConfigurated comes last, so its listeners see
            // the gateway already configured and OnConnectionsChanged already raised.
            E1010_Events.SendGWAConfigurationDone.Invoke(_connection.TargetObject);
            _connection.ConfigurateSMGW();
            base.ConfigDone(_connection, _paket);
            E1010_Events.OnConnectionsChanged.Invoke();
            Debug.Log("OnSMGWConfigurated");
            E1010_Events.OnSMGWConfigurated.Invoke();
        }
        #endregion
    }

}
