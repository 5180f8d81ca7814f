using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Resets the connections on tilemaps.
    /// </summary>
    public class C1090_ResetConnections
    {
        /// <summary>
        /// Shared with the connection manager, so clearing it here clears its connection state too.
        /// </summary>
        C1020_ConnectionManagerModel model;
        C1060_DrawConnectionLines lineDrawer;

        /// <summary>
        /// Constructor for the connection reset.
        /// </summary>
        /// <param name="_model">The current connection managers model.</param>
        /// <param name="_lineDrawer">The connection manager's line drawer.</param>
        public C1090_ResetConnections(C1020_ConnectionManagerModel _model, C1060_DrawConnectionLines _lineDrawer)
        {
            model = _model;
            lineDrawer = _lineDrawer;
        }


        /// <summary>
        /// Resets all current connections.
        /// </summary>
        public void ResetAllConnections()
        {
            // Each connection's line and own state are removed before the dictionary is cleared,
            // because after the clear the connections can no longer be reached.
            foreach (var connection in model.currentConnections.Values)
            {
                lineDrawer.RemoveLine(connection.ConnectionID);
                connection.RemoveConnection();
            }
            model.currentConnections.Clear();
            // Every tile on the connection map is removed, including extensions and tiles in no
            // connection.
            model.ConnectionTileMap.ClearAllTiles();
        }
    }
}
