using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BRIRENIX
{
    /// <summary>
    /// Upates connection objects on tile maps.
    /// </summary>
    public class C1040_UpdateConnection : MonoBehaviour
    {
        /// <summary>
        /// The current connections manager's data.
        /// </summary>
        public C1020_ConnectionManagerModel model;
        /// <summary>
        /// Setter for tiles on the tilemaps.
        /// </summary>
        public C1030_SetConnectionTiles tileSetter;

        /// <summary>
        /// The unfinished network tile.
        /// </summary>
        public T1010_ConnectionTile connectionTileUnfinished;
        /// <summary>
        /// The connection error tile.
        /// </summary>
        public T1010_ConnectionTile connectionTileError;
        /// <summary>
        /// All completed network tiles.
        /// </summary>
        public List<T1010_ConnectionTile> completedConnectionTiles;

        /// <summary>
        /// The prefab for the wireless icons used in connections.
        /// </summary>
        public GameObject wirelessIconPrefab;

        /// <summary>
        /// Algorithm for seaching paths between objects.
        /// </summary>
        public C1040_PathSearch search;

        /// <summary>
        /// Init component
        /// </summary>
        private void Awake()
        {
            // The search object is created in Awake, before OnEnable adds the event handlers that
            // use it.
            Init();
        }

        /// <summary>
        /// Register events
        /// </summary>
        private void OnEnable()
        {
            // Handlers are added on enable and removed on disable, so a disabled component does
            // not react to stage events.
            E1010_Events.InitExistingPaths.Register(InitPathsPreExistingPaths);
            E1010_Events.OnStageLoaded.Register(UpdateConnections);
        }

        /// <summary>
        /// Unregister events
        /// </summary>
        private void OnDisable()
        {
            E1010_Events.InitExistingPaths.Unregister(InitPathsPreExistingPaths);
            E1010_Events.OnStageLoaded.Unregister(UpdateConnections);
        }

        /// <summary>
        /// Initialize the component.
        /// </summary>
        private void Init()
        {
            search = new C1040_PathSearch();
        }

        /// <summary>
        /// Initializes paths that existed before the map was loaded.
        /// </summary>
        public void InitPathsPreExistingPaths()
        {
            //search and add all paths
            var paths = new List<C2011_Path>();
            // A search is run for each completed tile type, so connections already laid in that
            // network are found.
            foreach (var connectionTile in completedConnectionTiles)
            {
                // SearchPaths returns false with null lists when no object tilemap exists.
                if (search.SearchPaths(connectionTile, out var foundPaths, out var unusedTiles))
                    paths.AddRange(foundPaths);
            }

            Debug.Log("found " + paths.Count + " Pre-Existing Paths");
            foreach (var path in paths)
            {
                // Hue is random, saturation 0.7 to 0.9, value and alpha 1, so each connection gets
                // a bright, opaque colour.
                var newColor = Random.ColorHSV(0, 1, 0.7f, 0.9f, 1, 1, 1, 1);
                var newConnection = C2020_ConnectionFactory.CreateConnection(path, newColor, this.model);
                // Pre-existing connections start as correct, so hasCorrectnessChanged does not
                // mark them as newly correct.
                newConnection.oldCorrectness = true;
                this.model.AddConnection(newConnection);

                if (newConnection.isWireless)
                {
                    newConnection.CreateWirelessIcons(wirelessIconPrefab);
                }

                if (newConnection.isEncryptable)
                {
                    // Connections are encrypted at once, without the animated step used for new
                    // connections.
                    C4010_ConnectionEncryption.instance.EncryptInstantly(newConnection);
                }

                // The objects are linked both ways; the later update only follows paths that are
                // not yet registered.
                newConnection.StartObject.AddConnectedTile(newConnection.TargetObject);
                newConnection.TargetObject.AddConnectedTile(newConnection.StartObject);
            }
            // Raised once all pre-existing paths are registered.
            E1010_Events.OnStageInitDone.Invoke();
        }

        /// <summary>
        /// Search for new connections and updates the stadus of already placed ones.
        /// </summary>
        public void UpdateConnections()
        {
            // Only unfinished tiles and extensions are searched; finished connections are not
            // searched again.
            search.SearchPaths(connectionTileUnfinished, out var newPaths, out var unusedTiles);

            Dictionary<string, C2010_Connection> newConnections = new Dictionary<string, C2010_Connection>();

            if (newPaths != null && newPaths.Count > 0)
            {
                foreach (var newPath in newPaths)
                {
                    string connectionID = newPath.GetConnectionID();

                    // Paths whose ID is already registered are skipped, so an existing connection
                    // is not opened twice.
                    if (!model.currentConnections.ContainsKey(connectionID))
                    {
                        var newConnection = OpenNewConnection(newPath);
                        // New connections are kept apart and added after the loop, so the model's
                        // dictionary is not changed while this update runs.
                        newConnections.Add(connectionID, newConnection);

                        // Candidate tiles no path used are removed once a new connection opens;
                        // extensions are kept.
                        ClearUnused(unusedTiles);
                    }
                }
            }
            
            //add newly established connections to the model
            foreach (var connection in newConnections.Values)
            {
                model.AddConnection(connection);
            }

            //update existing correct connections
            foreach (var connection in model.currentConnections.Values)
            {
                // Only connections that became correct and ready since their last check get the
                // network tiles and the established handling.
                if (connection.hasCorrectnessChanged() && connection.IsCorrectAndReady())
                {
                    //get the network tile of the connection
                    var networkTile = connection.GetNetworkUnfinishedTile();
                    
                    //get changeable unconnected tiles
                    var ChangeablePath = connection.GetChangeablePath();
                    
                    //set them to the follow tilemap
                    tileSetter.SetTilesOnPath(ChangeablePath, networkTile);
                    //animation wrup up event
                    OnConnectionEstablished(connection);
                    // Raised once for each connection that changed.
                    E1010_Events.OnConnectionsChanged.Invoke();
                }
            }
        }
        
        /// <summary>
        /// Removes unused connection tiles; extensions stay.
        /// </summary>
        /// <param name="unusedPathTiles">The list of path tiles that were not used.</param>
        private void ClearUnused(List<Vector3Int> unusedPathTiles)
        {
            foreach (var tilePos in unusedPathTiles)
            {
                var tile = this.model.ConnectionTileMap.GetTile(tilePos) as T1010_ConnectionTile;

                // Extensions stay on the map; only other connection tiles are cleared.
                if (tile != null && !tile.isExtension)
                    this.model.ConnectionTileMap.SetTile(tilePos, null);
            }
        }

        /// <summary>
        /// Opens a new connection.
        /// </summary>
        /// <param name="_path">The path forming the connection.</param>
        /// <returns>The newly created connection.</returns>
        private C2010_Connection OpenNewConnection(C2011_Path _path)
        {
            var newColor = Random.ColorHSV(0, 1, 0.7f, 0.9f, 1, 1, 1, 1);
            C2010_Connection newConnection = C2020_ConnectionFactory.CreateConnection(_path, newColor, model);
            // The event is raised before OnConnectionEstablished runs the animations and error
            // events.
            E1010_Events.OnConnectionsChanged.Invoke();

            OnConnectionEstablished(newConnection);

            return newConnection;
        }

        /// <summary>
        /// Handles an established connection.
        /// </summary>
        /// <param name="_connection">The established connection.</param>
        private void OnConnectionEstablished(C2010_Connection _connection)
        {
            // isNew is set before the events, so listeners can tell a first connection from one
            // made again.
            _connection.isNew = C1010_ConnectionManager.instance.IsNewConnection(_connection.ConnectionID);

            if (_connection.IsCorrectAndReady())
            {
                //animate correcht connection
                tileSetter.AnimateConnectionTiles(_connection, null, _connection.GetNetworkUnfinishedTile());

                E1010_Events.OnNewConnection.Invoke(_connection);

                if (_connection.isEncryptable)
                {
                    C4010_ConnectionEncryption.instance.Encrypt(_connection, OnConnectionCreationComplete);
                }
                else
                {
                    // Nothing to encrypt: complete once the tiles show the network.
                    tileSetter.AnimateConnectionTiles(_connection, OnConnectionCreationComplete, _connection.GetNetworkTile());
                }
                if (_connection.isWireless)
                {
                    _connection.CreateWirelessIcons(wirelessIconPrefab);
                }
            }
            else
            {
                //animate incorrect connection
                if (_connection.needsConfiguration && _connection.IsCorrect())
                {
                    E1010_Events.OnNotConfiguredError.Invoke(_connection);
                    tileSetter.AnimateConnectionTiles(_connection, OnConnectionCreationComplete, _connection.GetNetworkErrorTile());
                }
                else
                {
                    // A wrong extension is reported as a wrong network; otherwise the wrong
                    // objects were joined.
                    if (!_connection.IsConnectedToCorrectExtenstion())
                    {
                        E1010_Events.OnWrongNetworkError.Invoke(_connection);
                    }
                    else
                    {
                        E1010_Events.OnWrongConnectionError.Invoke(_connection);
                    }
                    
                    E1010_Events.OnNewConnection.Invoke(_connection);
                    tileSetter.AnimateConnectionTiles(_connection, OnConnectionCreationComplete, connectionTileError);
                }
            }
        }

        /// <summary>
        /// EMT only, shows a communication channel once end of connection is reached.
        /// </summary>
        /// <param name="dialog">The popup when no network connection is made.</param>
        /// <param name="_connection">The incorrect connection.</param>
        private void EMTConnectionErrorCallback(UI1000_ConnectionOneButtonDialog dialog, C2010_Connection _connection)
        {
            Vector3 pathCenter = _connection.GetPathCenter();
            E1010_Events.OnNewCommunicationChannel.Invoke(pathCenter, false);
        }

        /// <summary>
        /// Adds new connection to currentConnections and prepares game objects to react to new connections.
        /// </summary>
        /// <param name="_connection">The new connection.</param>
        private void OnConnectionCreationComplete(C2010_Connection _connection)
        {
            // Runs when the animation or encryption ends, closing the connection before the
            // objects are linked both ways and the events fire.
            _connection.Close(true);
            _connection.StartObject.AddConnectedTile(_connection.TargetObject);
            _connection.TargetObject.AddConnectedTile(_connection.StartObject);
            E1010_Events.OnConnectionsChanged.Invoke();

            E1010_Events.OnConnectionCreated.Invoke(_connection);
        }
    }
}
