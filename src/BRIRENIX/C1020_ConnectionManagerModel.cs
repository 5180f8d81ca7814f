using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    /// <summary>
    /// Stores data for connections.
    /// </summary>
    public class C1020_ConnectionManagerModel: MonoBehaviour
    {
        /// <summary>
        /// The tilemap in which positions (for noise usually) are found.
        /// </summary>
        public Tilemap PositionTilemap { get { return M2010_TilemapKeeper.GetPositionTilemap(); } }
        
        /// <summary>
        /// The tilemap in which connection tiles are found.
        /// </summary>
        public Tilemap ConnectionTileMap { get {  return M2010_TilemapKeeper.instance.GetConnectionTilemap(); } }

        /// <summary>
        /// The currently active connections.
        /// </summary>
        public Dictionary<string, C2010_Connection> currentConnections = new Dictionary<string, C2010_Connection>();
        /// <summary>
        /// A history of the IDs of all added connections.
        /// </summary>
        public HashSet<string> connectionHistory = new HashSet<string>();

        /// <summary>
        /// Adds a connection to the current connections.
        /// </summary>
        /// <param name="_connection">The connection to be added.</param>
        public void AddConnection(C2010_Connection _connection)
        {
            // The indexer replaces an existing entry with the same ID instead of throwing as Add
            // would.
            currentConnections[_connection.ConnectionID] = _connection;
            // The history keeps every ID ever added, even after currentConnections is cleared.
            connectionHistory.Add(_connection.ConnectionID);
        }
    }
}
