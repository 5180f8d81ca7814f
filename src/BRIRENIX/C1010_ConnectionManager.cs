/*
 * Keeps the connections between object tiles and the rules for which tile pairs may connect. Add
 * and remove events for connection tiles reach AddConnectionTile and RemoveConnection, which
 * change tiles through tileSetter and then let updater rebuild connections. A reset event clears
 * everything through C1090_ResetConnections. Live connections sit in model.currentConnections,
 * keyed by connection ID, and every query reads them there. Pair rules come from
 * possibleConnections, indexed in Awake by the start and target tile names joined together, and
 * are looked up in either order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRIRENIX {
    /// <summary>
    /// Can change the textures of both end sides of connections
    /// Uses one position tile map to send each connection texture to.
    /// </summary>
    [RequireComponent(typeof(C1020_ConnectionManagerModel))]
    public class C1010_ConnectionManager : MonoBehaviour {
        public C1020_ConnectionManagerModel model;
        private C1090_ResetConnections resetConnections;

        public C1040_UpdateConnection updater;
        public C1030_SetConnectionTiles tileSetter;
        public C1060_DrawConnectionLines lineDrawer;

        public List<C1010_tileConnectionDefinition> possibleConnections = new List<C1010_tileConnectionDefinition>();
        /// <summary>
        /// Keyed by GetID, the start tile name followed by the target tile name; Dictionary.Add
        /// throws if two definitions share a key.
        /// </summary>
        private Dictionary<string, C1010_tileConnectionDefinition> indexedPossibleConnections = new Dictionary<string, C1010_tileConnectionDefinition>();
        public static C1010_ConnectionManager instance;

        private void Awake() {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs on a
            // duplicate instance.
            if (instance == null) {
                instance = this;
            } else if (instance != this) {
                Debug.Log("Double Singleton - destroy " + gameObject.name);
                Destroy(gameObject);
            }

            foreach (var possibleConnection in possibleConnections) {
                indexedPossibleConnections.Add(possibleConnection.GetID(), possibleConnection);
            }

            // Needs model and lineDrawer already assigned; ClearAllConnections relies on this
            // object.
            resetConnections = new C1090_ResetConnections(model, lineDrawer);
        }

        /// <summary>
        /// Clears the static reference only when this object owns it, so destroying a duplicate
        /// leaves the live instance in place.
        /// </summary>
        private void OnDestroy() {
            if (instance == this) {
                instance = null;
            }
        }

        private void OnEnable() {
            E1010_Events.AddConnectionTile.Register(AddConnectionTile);
            E1010_Events.RemoveConnectionTile.Register(RemoveConnection);
            E1010_Events.Reset.Register(ClearAllConnections);
        }

        private void OnDisable() {
            E1010_Events.AddConnectionTile.Unregister(AddConnectionTile);
            E1010_Events.RemoveConnectionTile.Unregister(RemoveConnection);
            E1010_Events.Reset.Unregister(ClearAllConnections);
        }

        /// <summary>
        /// The tile is placed before the update, so the updater sees the new cell.
        /// </summary>
        public void AddConnectionTile(Vector3Int _position) {
            tileSetter.AddTile(_position);
            updater.UpdateConnections();
        }

        public void RemoveConnection(Vector3Int _position) {
            // A null tile, or one that is not a T1010_ConnectionTile, fails the pattern, so
            // removal goes ahead; only tiles with canBeChanged false stop it.
            if (M2010_TilemapKeeper.instance.GetConnectionTilemap().GetTile(_position) as T1010_ConnectionTile is {canBeChanged: false}) {
                return;
            }

            // remove all connections using this tile
            var connectionsToRemove = model.currentConnections
                .Where(connection => connection.Value.GetChangeablePath() != null)
                .Where(connection => connection.Value.GetChangeablePath().Contains(_position))
                .ToList();

            // When no connection runs through the cell, only the tile itself is removed.
            if (connectionsToRemove.Any()) {
                for (int i = 0; i < connectionsToRemove.Count; i++) {
                    var connectionToRemove = connectionsToRemove[i];
                    
                    // A correct immutable connection is skipped entirely, keeping its path and
                    // tile. A correct mutable one gets RemoveConnection before the shared
                    // teardown, and incorrect ones go straight to teardown.
                    if (connectionToRemove.Value.IsCorrect()) {
                        if (connectionToRemove.Value.isImmutable) {
                            continue;
                        }
                        else {
                            connectionToRemove.Value.RemoveConnection();
                        }
                    }

                    connectionToRemove.Value.isAnimating = false;
                    // The cell leaves the path before the loop below, so only the remaining path
                    // cells are set again.
                    connectionToRemove.Value.GetChangeablePath().Remove(_position);

                    // Both end objects drop each other, so neither still lists the other as
                    // connected.
                    connectionToRemove.Value.StartObject.RemoveConnectedTile(connectionToRemove.Value.TargetObject);
                    connectionToRemove.Value.TargetObject.RemoveConnectedTile(connectionToRemove.Value.StartObject);

                    model.currentConnections.Remove(connectionToRemove.Key);

                    // Checked because an earlier connection through the same cell may already have
                    // removed the tile in this loop.
                    if (model.ConnectionTileMap.HasTile(_position)) {
                        tileSetter.RemoveTile(_position);
                    }
                    

                    foreach (var position in connectionToRemove.Value.GetChangeablePath()) {
                        tileSetter.SetTile(position);
                    }

                    // Both events fire once for each removed connection, not once for each call.
                    E1010_Events.OnConnectionRemoved.Invoke(connectionToRemove.Value);
                    E1010_Events.OnConnectionsChanged.Invoke();
                }
            }
            else {
                // Runs for every call, including those that removed connections, so the network is
                // rebuilt after any change.
                tileSetter.RemoveTile(_position);
            }

            // update connections by adding connectors
            updater.UpdateConnections();
        }

        public void ClearAllConnections() {
            resetConnections.ResetAllConnections();
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public C2010_Connection GetConnection(string _connectionID) {
            return !model.currentConnections.ContainsKey(_connectionID)
                ? null
                : model.currentConnections[_connectionID];
        }

        /// <summary>
        /// ToList builds a new list on each call, so callers can change it without touching the
        /// model's dictionary.
        /// </summary>
        public List<C2010_Connection> GetConnections() {
            return model.currentConnections.Values.ToList();
        }

        /// <summary>
        /// Matches the guid at either end of a connection.
        /// </summary>
        public List<C2010_Connection> GetConnectionsOfTile(Guid _guid) {
            return model.currentConnections.Values
                .Where(connection => connection.StartObject.guid == _guid || connection.TargetObject.guid == _guid)
                .ToList();
        }

        /// <summary>
        /// Resolves both cells to object guids and returns the first connection that
        /// IsConnectionOfTiles accepts, or null if none does.
        /// </summary>
        public C2010_Connection GetConnectionOfTiles(Vector3Int _startPosition, Vector3Int _targetPosition) {
            Guid startGuid = M1010_ObjectTileInstances.instance.GetObjectGuid(_startPosition);
            Guid targetGuid = M1010_ObjectTileInstances.instance.GetObjectGuid(_targetPosition);

            return model.currentConnections.Values.FirstOrDefault(connection => connection.IsConnectionOfTiles(startGuid, targetGuid));
        }
        
        public C2010_Connection GetConnectionOfTiles(Guid _start, Guid _target) {

            return model.currentConnections.Values.FirstOrDefault(connection => connection.IsConnectionOfTiles(_start, _target));
        }

        /// <summary>
        /// Returns a count of correct and ready connections with an end whose tile type equals the
        /// given type exactly; subclasses do not match, because GetType is compared.
        /// </summary>
        public int HasCorrectAndReadyConnectionsOfType(Type _objectType) {
            return model.currentConnections.Values
                .Where(connection => connection.StartObject.tile.GetType() == _objectType ||
                                     connection.TargetObject.tile.GetType() == _objectType)
                .Count(connection => connection.IsCorrectAndReady());
        }

        /// <summary>
        /// The type comes from the pair definition each time, and pairs without a definition count
        /// as ConnectionType.None.
        /// </summary>
        public int HasCorrectAndReadyConnectionsOfType(ConnectionType _connectionType) {
            return model.currentConnections.Values
                .Where(connection => GetConnectionType(connection.StartObject.tile, connection.TargetObject.tile) == _connectionType)
                .Count(connection => connection.IsCorrectAndReady());
        }
        
        public bool HasCorrectAndReadyConnectionsOfTypes(Type _startObjectType, Type _targetObjectType) {
            return model.currentConnections.Values
                .Any(connection => connection.IsConnectionOfTypes(_startObjectType, _targetObjectType) && connection.IsCorrectAndReady());
        }

        public bool IsTileInConnection(Vector3Int _position) {
            return model.currentConnections.Values
                .Any(connection => connection.HasPosition(_position));
        }

        /// <summary>
        /// True when the ID has never been recorded in model.connectionHistory.
        /// </summary>
        public bool IsNewConnection(string _connectionID) {
            return !model.connectionHistory.Contains(_connectionID);
        }

        public bool CanConnectTiles(T1020_ObjectTile _start, T1020_ObjectTile _target) {
            return GetConnectionDefinitionID(_start, _target) != null;
        }

        public T1010_ConnectionTile GetNetworkTile(T1020_ObjectTile _start, T1020_ObjectTile _target, bool _isUnfinished = false, bool _isError = false) {
            return GetConnectionDefinition(_start, _target)?.GetNetworkTile(_isUnfinished, _isError);
        }

        public ConnectionType GetConnectionType(T1020_ObjectTile _start, T1020_ObjectTile _target) {
            return GetConnectionDefinition(_start, _target)?.connectionType ?? ConnectionType.None;
        }

        /// <summary>
        /// The ContainsKey check guards the indexer, so a missing key gives null rather than an
        /// exception.
        /// </summary>
        public C1010_tileConnectionDefinition GetConnectionDefinition(T1020_ObjectTile _start, T1020_ObjectTile _target) {
            var id = GetConnectionDefinitionID(_start, _target);
            return id is null || !indexedPossibleConnections.ContainsKey(id) ? null : indexedPossibleConnections[id];
        }

        /// <summary>
        /// Tries start+target first, then target+start, so a definition matches either order; e.g.
        /// tiles named A and B hit key AB for both (A,B) and (B,A). If both AB and BA exist, the
        /// argument order decides.
        /// </summary>
        private string GetConnectionDefinitionID(T1020_ObjectTile _start, T1020_ObjectTile _target) {
            if (indexedPossibleConnections.ContainsKey(_start.name + _target.name)) {
                return _start.name + _target.name;
            }

            if (indexedPossibleConnections.ContainsKey(_target.name + _start.name)) {
                return _target.name + _start.name;
            }

            return null;
        }
    }

    /// <summary>
    /// Serializable so possibleConnections can be edited in the inspector; each entry is the rule
    /// for one tile pair, with its connection type and three network tiles.
    /// </summary>
    [Serializable] 
    public class C1010_tileConnectionDefinition {
        public T1020_ObjectTile startTile;
        public T1020_ObjectTile targetTile;

        public ConnectionType connectionType;
        
        public T1010_ConnectionTile networkTile;
        public T1010_ConnectionTile networkTileUnfinished;
        public T1010_ConnectionTile networkTileError;

        public string GetID() {
            return startTile.name + targetTile.name;
        }

        /// <summary>
        /// When both flags are set, unfinished takes precedence over error.
        /// </summary>
        public T1010_ConnectionTile GetNetworkTile(bool _isUnfinished = false, bool _isError = false) {
            if (_isUnfinished) {
                return networkTileUnfinished;
            }

            if (_isError) {
                return networkTileError;
            }

            return networkTile;
        }
    }
}
