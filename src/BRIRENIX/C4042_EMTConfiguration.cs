using BRIRENIX;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Configuration for the EMT tile; when it finishes it also resends the gateway config over
    /// the connection stored with SetGWAConfigConnection.
    /// </summary>
    public class C4042_EMTConfiguration : A_C4040_ATileConfiguration
    {
        #region Variables

        /// <value>
        /// references the gwa config
        /// </value>
        private C4041_GWAConfiguration GWAConfig;
        private C2010_Connection gwaConfigConnection;

        #endregion

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_model"> The connection manager model </param>
        /// <param name="_configPaketPrefab"> The paket prefab for the configuration </param>
        public C4042_EMTConfiguration(C1020_ConnectionManagerModel _model, GameObject _configPaketPrefab, C4041_GWAConfiguration _GWAConfig) : base(_model, _configPaketPrefab)
        {
            GWAConfig = _GWAConfig;
        }
        #endregion

        #region Events
        public override void RegisterIncomingEvents()
        {
            E1010_Events.SendEMTConfiguration.Register(SendConfig);
        }

        public override void UnregisterIncomingEvents()
        {
            E1010_Events.SendEMTConfiguration.Unregister(SendConfig);
        }

        /// <summary>
        /// The SMGW–GWA link whose gateway config follows the EMT config; without one none follows.
        /// </summary>
        public void SetGWAConfigConnection(C2010_Connection _connection)
        {
            gwaConfigConnection = _connection;
        }

        #endregion

        #region Callbacks

        protected override void ShowConfigWindow(C2010_Connection _connection)
        {
            E1010_Events.ShowEMTConfiguration.Invoke(_connection);
        }

        protected override void ConfigDone(C2010_Connection _connection, GameObject _paket)
        {
            E1010_Events.SendEMTConfigurationDone.Invoke(_connection.TargetObject);

            base.ConfigDone(_connection, _paket);
            E1010_Events.OnConnectionsChanged.Invoke();
            // Follows the EMT config with a gateway config send; the empty callback discards its
            // result.
            if (gwaConfigConnection != null)
                GWAConfig.ShowSendConfigTarget(gwaConfigConnection, (a) => { });
        }
        #endregion
    }

}
