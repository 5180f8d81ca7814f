using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    /// <summary>
    /// Finds Paths between objects with the breath-first-search algorithm.
    /// </summary>
    public class C1040_PathSearch
    {
        /// <summary>
        /// The connection tilemap in the scene.
        /// </summary>
        public Tilemap ConnectionTileMap { get { return M2010_TilemapKeeper.instance.GetConnectionTilemap(); } }
        
        /// <summary>
        /// The object tilemap in the scene.
        /// </summary>
        public Tilemap ObjectTileMap { get { return M2010_TilemapKeeper.instance.GetObjectTilemap(); } }

        /// <summary>
        /// This method finds all paths between instances of ObjectTiles if there is only a single Tile at a starting place surrounded by prepared Tiles for connections.
        /// </summary>
        /// <param name="_toSearch">If this is not null, then the unused pathTile in the search ares is not in the paths 
        /// but added to the out unusedPathTiles_ list.</param>.
        /// <param name="paths_">A list paths this method has found.</param>
        /// <param name="unusedPathTiles_">A list of path tiles (prepared connections).</param>
        /// <returns>Whether the search was successful.</returns>
        public bool SearchPaths(T1010_ConnectionTile _toSearch, out List<C2011_Path> paths_, out List<Vector3Int> unusedPathTiles_)
        {
            // Object instances that may take part in a connection: active ones, plus inactive ones
            // whose tile allows connecting while inactive.
            List<T2020_ObjectTileInstance> objectTiles = new();
            // Every extension tile on the map, used or not; the search never changes these tiles,
            // it only passes through them.
            List<Vector3Int> unusedExtensions = new List<Vector3Int>();

            //collect object tiles
            if (ObjectTileMap == null)
            {
                // Both out lists are null on failure, so callers must check the return value
                // before using them.
                paths_ = null;
                unusedPathTiles_ = null;
                return false;
            }
            
            // cellBounds can include empty cells, so each position is checked with HasTile before
            // reading the tile.
            foreach (var position in ObjectTileMap.cellBounds.allPositionsWithin)
            {
                if (ObjectTileMap.HasTile(position))
                {
                    var tileBase = ObjectTileMap.GetTile(position);
                    // Accepts the object tile type itself and any subclass; other tile types on
                    // the object map are ignored.
                    if (tileBase.GetType().IsSubclassOf(typeof(T1020_ObjectTile)) || tileBase.GetType() == typeof(T1020_ObjectTile))
                    {
                        var objectTile = tileBase as T1020_ObjectTile;
                        // The instance registry is assumed to hold an entry for every object tile
                        // position, since IsActive is read without a null check.
                        var objectInstance = M1010_ObjectTileInstances.instance.GetObjectInstance(position);

                        if (objectTile.CanConnectWhenInactive || objectInstance.IsActive)
                        {
                            objectTiles.Add(objectInstance);
                        }
                    }
                }
            }

            //collect connection tiles
            List<Vector3Int> pathTiles = new List<Vector3Int>();
            foreach (var position in ConnectionTileMap.cellBounds.allPositionsWithin)
            {
                if (ConnectionTileMap.HasTile(position))
                {
                    // The cast yields null for tiles of other types, and those are skipped.
                    var pathTile = ConnectionTileMap.GetTile(position) as T1010_ConnectionTile;

                    if (pathTile != null)
                    {
                        // With a tile given, only cells holding that exact tile or an extension
                        // become candidates; with null, every connection tile does.
                        if (_toSearch == null || pathTile == _toSearch || pathTile.isExtension)
                        {
                            // Cells already in a connection are left out so that a path is not
                            // found twice, but extensions stay in even when used, because several
                            // connections may share them.
                            if (!C1010_ConnectionManager.instance.IsTileInConnection(position) || pathTile.isExtension)
                                pathTiles.Add(position);
                        }

                        // Extensions are recorded no matter which tile is searched, so the search
                        // can tell changeable tiles from fixed ones.
                        if (pathTile.isExtension)
                        {
                            unusedExtensions.Add(position);
                        }
                    }
                }
            }

            //find paths between all object tiles
            List<C2011_Path> paths = new List<C2011_Path>();
            
            // Pairs that may legally connect are searched first so that they claim the candidate
            // tiles before wrong pairs can use them.
            foreach (var obj1 in objectTiles)
            {
                foreach (var obj2 in objectTiles)
                {
                    // Every ordered pair is tried, so A to B and B to A are both searched;
                    // SearchPathBetween drops the second because its tiles were already removed or
                    // its ID already exists.
                    if (C1010_ConnectionManager.instance.CanConnectTiles(obj1.tile, obj2.tile))
                    {
                        SearchPathBetween(obj1.LocalPlace, obj2.LocalPlace, ref pathTiles, ref unusedExtensions, ref paths);
                    }
                }
            }
            
            // The remaining candidates are then searched between pairs that may not connect, so
            // wrongly laid tiles still form a path that can be flagged as an error.
            foreach (var obj1 in objectTiles)
            {
                foreach (var obj2 in objectTiles)
                {
                    if (!C1010_ConnectionManager.instance.CanConnectTiles(obj1.tile, obj2.tile))
                    {
                        SearchPathBetween(obj1.LocalPlace, obj2.LocalPlace, ref pathTiles, ref unusedExtensions, ref paths);
                    }
                }
            }

            paths_ = paths;
            // The leftover candidates are tiles no path used; with extensions included, they are
            // never removed from this list.
            unusedPathTiles_ = pathTiles;
            return true;
        }

        /// <summary>
        /// Searches a path between two object tiles and adds it to the output list if it is new.
        /// </summary>
        /// <param name="startObjectLocation">The first object tile.</param>
        /// <param name="targetObjectLocation">The second object tile.</param>
        /// <param name="pathCandidates">The tiles connecting objects tiles that can be changed. (prepared Tiles)</param>
        /// <param name="smgwExtensions">Tiles that cannot be changed.</param>
        /// <param name="paths">All paths that have been found yet. (extensions can be found more than once.)</param>
        private void SearchPathBetween(Vector3Int startObjectLocation, Vector3Int targetObjectLocation, ref List<Vector3Int> pathCandidates, 
            ref List<Vector3Int> smgwExtensions, ref List<C2011_Path> paths)
        {
            // An object is never paired with itself.
            if (startObjectLocation == targetObjectLocation)
                return;
            // When only extensions are left, no changeable tile remains, so no new path is
            // possible.
            if (pathCandidates.Count == smgwExtensions.Count)
                return;

            // [NETWORK PATH] step 0: find a path. This step requires at least one unterminated path branch from an already established path that will 
            // be prepared for recoloring.
            C2011_Path newPath = SearchSinglePath(startObjectLocation, targetObjectLocation, pathCandidates, smgwExtensions);
            //if no path was found, move on to next pair of targets
            if (newPath == null)
                return;

            // A path whose connection ID was already found is dropped, and its tiles stay
            // candidates.
            if (paths.Any(existingPath => existingPath.GetConnectionID() == newPath.GetConnectionID()))
                return;

            //remove given path from path candidates
            foreach (var pathTile in newPath.ChangeablePath)
            {
                // The found path's tiles are taken out of the shared candidate list, so later
                // pairs cannot reuse them. Extensions are not in ChangeablePath and stay
                // available.
                pathCandidates.Remove(pathTile);
            }

            // Paths sharing a connection ID (for example, the same two objects reached in the
            // reverse order) are added only once.
            if (paths.Count == 0)
            {
                paths.Add(newPath);
            }
            else if (!paths.Any(existingPath => existingPath.GetConnectionID() == newPath.GetConnectionID()))
            {
                paths.Add(newPath);
            }
        }



        // returns an ordered path connecting start object and target object
        /// <summary>
        /// Searches a path between start and target position with the breath-first-algorithm.
        /// </summary>
        /// <param name="_startPos">The start position.</param>
        /// <param name="_targetPos">The target position.</param>
        /// <param name="_pathCandidates">The changeable tiles that can be alternative paths.</param>
        /// <param name="_smgwExtensions">The position tiles that belong to an extension.</param>
        /// <param name="_preferedTiles">If there is a list with preferred (standard-)tiles, 
        /// the algorithm will search and add paths in them first. </param>
        /// <returns>An ordered list of all tiles making up the path.</returns>
        public C2011_Path SearchSinglePath(Vector3Int _startPos, Vector3Int _targetPos, List<Vector3Int> _pathCandidates, 
            List<Vector3Int> _smgwExtensions, List<Vector3Int> _preferedTiles = null)
        {
            // Breadth-first search: the counter stored with each cell is its step distance from
            // the start, which the walk back in step 2 follows downhill.
            bool targetReached = false;

            // queue to store the next tile positions
            Queue<(Vector3Int tilePosition, int counter)> tileQueue = new Queue<(Vector3Int tilePosition, int counter)>();

            //List to store visited positions to avoid revisiting
            Dictionary<Vector3Int, int> openList = new Dictionary<Vector3Int, int>();
            // closedList holds dequeued cells in dequeue order, so its last entry is the cell
            // where the search stopped next to the target.
            Dictionary<Vector3Int, int> closedList = new Dictionary<Vector3Int, int>();
            
            //[NETWORK PATH] Step 1: search all paths for the shortest one between startObject and targetObject.
            tileQueue.Enqueue((_startPos, 0));
            // The start is the object's cell itself, and its neighbouring candidates are the first
            // step.
            openList.Add(_startPos, 0);

                while (tileQueue.Count > 0)
                {
                    // Dequeue the first position in the queue
                    var (tilePosition, counter) = tileQueue.Dequeue();
                    // Add would throw on a duplicate, but openList stops a cell from being queued
                    // twice.
                    closedList.Add(tilePosition,counter);
                    // Check for objects around the current tile
                    var objectsAround = U1000_TilemapUtilities.FindTilesAround(tilePosition, ObjectTileMap);

                    // Example condition to stop the search (target reached)
                    if (objectsAround.Count > 0)
                    {
                        //object found. is it the correct one?
                        foreach (var candidate in objectsAround)
                        {
                            // Reaching an object is not enough: only the target counts, so the
                            // walk continues past other objects.
                            if (candidate != _startPos && candidate == _targetPos)
                            {
                                targetReached = true;
                            }
                        }

                        // The loop stops on the cell that touches the target, so that cell is the
                        // last one added to closedList.
                        if (targetReached) { break; }
                    }

                    // Get and prepare adjacent and connectable (!) tiles that haven't been visited yet
                    List<Vector3Int> adjacentTiles = new List<Vector3Int>();
                    //search for tiles marked as preferred, first
                    if (_preferedTiles != null && _preferedTiles.Count != 0)
                    { 
                        // Preferred tiles are tried first; only when no unvisited preferred
                        // neighbour exists does the search fall back to all candidates.
                        adjacentTiles = U1000_TilemapUtilities.FindAdjacentTiles(tilePosition, _preferedTiles);

                        adjacentTiles = adjacentTiles.
                                        Where(neighbor => !closedList.ContainsKey(neighbor)).
                                        ToList();

                        // Exclude already queued tiles
                        adjacentTiles = adjacentTiles.
                                        Where(neighbor => !openList.ContainsKey(neighbor)).
                                        ToList();
                    }

                    //if those keys fail, try other pathCandidates
                    if (adjacentTiles.Count == 0)
                    {
                        //use the remaining tiles
                        adjacentTiles = U1000_TilemapUtilities.FindAdjacentTiles(tilePosition, _pathCandidates);
                    }

                    // openList is checked again here because the fallback list is not filtered.
                    foreach (var adjacentTile in adjacentTiles)
                    {
                        if (!openList.ContainsKey(adjacentTile))
                        {
                            // Enqueue adjacent tile with incremented distance
                            tileQueue.Enqueue((adjacentTile, counter + 1));
                            openList.Add(adjacentTile, counter + 1);
                        }
                    }
                }

            // Check is there is even a path to go
            if (!targetReached)
            {
                // A null result means no chain of candidate tiles joins the two objects.
                return null;
            }

            //[NETWORK PATH] Step 2: with all paths found in step 1, go back from targetPosition to chose one Tile that
            //will be a start where tiles can start change. This is the shortest possible path.
            (Vector3Int to, int distance) = closedList.Last();

            (Vector3Int, int) tile = (to, distance);

            // fullPath holds every tile; the changeable and extension lists split it into tiles
            // that may be recoloured and tiles that stay fixed.
            List<Vector3Int> fullPath = new List<Vector3Int>();
            List<Vector3Int> changeablePath = new List<Vector3Int>();
            List<Vector3Int> extensionTiles = new List<Vector3Int>();

            fullPath.Add(tile.Item1);
            if (!_smgwExtensions.Contains(tile.Item1))
            {
                changeablePath.Add(tile.Item1);
            }
            else
                extensionTiles.Add(tile.Item1);

            // The walk back has at most as many steps as visited cells, which bounds the loop even
            // if no step moves to a lower distance.
            for (int i = 0; i < closedList.Count; i++)
            {
                var objectsAround = U1000_TilemapUtilities.FindTilesAround(tile.Item1, ObjectTileMap);

                // Example condition to stop the return (startObject reached)
                if (objectsAround.Count > 0 && objectsAround.Any(neighborObject => neighborObject == _startPos))
                {
                    // The walk stops on the first tile next to the start object, which becomes the
                    // first tile of the path after the reversal.
                    break;
                }

                // Get and prepare adjacent tilePositions in the closedList (all found paths)
                List<Vector3Int> adjacentTiles = U1000_TilemapUtilities.FindAdjacentTiles(tile.Item1, _pathCandidates);
                foreach (var adjacentTile in adjacentTiles)
                {
                    if (closedList.ContainsKey(adjacentTile))
                    {
                        // Each step moves to a visited neighbour with a smaller distance. Example:
                        // from distance 5 it moves to a neighbour at 4, or at 3 if one exists.
                        if (closedList[adjacentTile] < tile.Item2)
                        {
                            tile = (adjacentTile, closedList[adjacentTile]);
                        }
                    }
                }

                // If no lower neighbour is found, the same tile is added again.
                fullPath.Add(tile.Item1);
                if (!_smgwExtensions.Contains(tile.Item1))
                    changeablePath.Add(tile.Item1);
                else
                    extensionTiles.Add(tile.Item1);
            }

            //set script to use extensions with the right connection tile, if possible
            fullPath.Reverse();
            // The lists were built from target to start, so they are reversed to run from start to
            // target.
            changeablePath.Reverse();
            extensionTiles.Reverse();

            // Object tiles of other types give null here, and then no extensions are added.
            var start = M2010_TilemapKeeper.instance.GetObjectTilemap().GetTile(_startPos) as T1020_ObjectTile;
            var target = M2010_TilemapKeeper.instance.GetObjectTilemap().GetTile(_targetPos) as T1020_ObjectTile;

            if (start != null && target != null)
            {
                var connectionDefinition = C1010_ConnectionManager.instance.GetConnectionDefinition(start, target);
                if (connectionDefinition != null)
                {
                    // Extensions whose network name matches this connection's network tile are
                    // joined to the ends of the path.
                    string connectionName = connectionDefinition.GetNetworkTile().name;
                    // Matching extensions next to the start go in front and those next to the
                    // target go at the end, keeping the start-to-target order.
                    PreferPathsWithExtensions(_startPos, _pathCandidates, _smgwExtensions, 
                        ref fullPath, ref extensionTiles, connectionName, true);
                    PreferPathsWithExtensions(_targetPos, _pathCandidates, _smgwExtensions, 
                        ref fullPath, ref extensionTiles, connectionName, false);
                }
            }
                //[NETWORK PATH] Step 3: now only prepared paths are back in order from Source to Target.

                return new C2011_Path() { CompletePath = fullPath, ChangeablePath = changeablePath, ExtensionTiles = extensionTiles, StartPos = _startPos, TargetPos = _targetPos};
        }

        /// <summary>
        /// Searches for path possibilities next to an object tile that are sematic matching smgwExtensions.
        /// If so, prepend or append it do the given list.
        /// </summary>
        private void PreferPathsWithExtensions(Vector3Int _tilePos, List<Vector3Int> _pathCandidates, 
            List<Vector3Int> _smgwExtensions, ref List<Vector3Int> completePath, ref List<Vector3Int> extensionTiles, 
            string _correctNetworkTileName, bool _prepend)
        {
            // Only candidate cells next to the object are checked; an extension already in the
            // path is not added twice.
            List<Vector3Int> adjacentTiles = U1000_TilemapUtilities.FindAdjacentTiles(_tilePos, _pathCandidates);

            foreach (var adjacentTile in adjacentTiles)
            {
                if (_smgwExtensions.Contains(adjacentTile) && !extensionTiles.Contains(adjacentTile) && IsCorrectExtension(_correctNetworkTileName, adjacentTile))
                {
                    if (_prepend)
                    {
                        // Prepend and Append build new lists, so the ref parameters are replaced
                        // rather than changed in place.
                        completePath = completePath.Prepend(adjacentTile).ToList();
                        extensionTiles = extensionTiles.Prepend(adjacentTile).ToList();
                    }
                    else
                    {
                        completePath = completePath.Append(adjacentTile).ToList();
                        extensionTiles = extensionTiles.Append(adjacentTile).ToList();
                    }
                }
            }
        }
        /// <summary>
        /// Defines if an extension to a connection matches the correct networkname in the tile.
        /// </summary>
        /// <param name="_correctNetworkTileName">The name in the preferred tile to be tested.</param>
        /// <param name="_extension">The extension to the utpath to be tested.</param>
        /// <returns>Whether the two network tile names match.</returns>
        private bool IsCorrectExtension(string _correctNetworkTileName, Vector3Int _extension)
        {
            // Assumes the cell holds a connection tile with extensionOf set, since both are read
            // without null checks.
            var extension = M2010_TilemapKeeper.instance.GetConnectionTilemap().GetTile(_extension) as T1010_ConnectionTile;
            return _correctNetworkTileName == extension.extensionOf.name;
        }
    }
}
