using System;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Common base of the placed EMTs: tracks whether the contract configuration was sent.
    /// </summary>
    public class T2023_EMTTileInstance : T2020_ObjectTileInstance
    {
        #region Variables

        public bool HasSendContract { get; private set; }

        #endregion

        #region Construction

        public T2023_EMTTileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1023_EMTTile tile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
        }

        #endregion

        #region Events

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            E1010_Events.SendEMTConfiguration.Register(OnSendEMTConfiguration);
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            E1010_Events.SendEMTConfiguration.Unregister(OnSendEMTConfiguration);
        }

        /// <summary>
        /// A contract sent from the EMT app over a connection ending here counts as sent.
        /// </summary>
        private void OnSendEMTConfiguration(C2010_Connection _connection)
        {
            if (_connection != null && (_connection.StartObject == this || _connection.TargetObject == this))
            {
                EMTConfigDone(_connection);
            }
        }

        #endregion

        #region Configuration

        /// <summary>
        /// Marks the contract as sent, e.g. for a gateway admin link that exists from the start.
        /// </summary>
        public void EMTConfigDone(C2010_Connection _connection)
        {
            HasSendContract = true;
        }

        #endregion
    }
}
