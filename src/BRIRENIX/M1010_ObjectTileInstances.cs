/*
 * Keeps a lookup from tile cells to object-tile instances, with meter instances also held in a
 * second map, both stored on the shared model component. On Awake and on every map-change event it
 * releases the current instances and rescans the object tilemap of the active sub-tilemap,
 * creating one instance per object tile. The reset event releases the instances and empties both
 * maps without rescanning. Lookups by world position convert through the position tilemap's grid,
 * while the keys come from the object tilemap's cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M1010_ObjectTileInstances : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake; other components reach the registry through this static.
        /// </summary>
        public static M1010_ObjectTileInstances instance;

        /// <summary>
        /// Each rebuild assigns new dictionaries here, so a dictionary reference taken before a map
        /// change no longer reflects the map.
        /// </summary>
        public M1030_TileManagerModel model;

        /// <summary>
        /// Clears the static only when it is this object, so a destroyed duplicate keeps the
        /// surviving instance.
        /// </summary>
        void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        /// <summary>
        /// The first instance becomes the static; a later one logs and destroys its own GameObject.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Debug.Log("Double Singleton - destroy " + gameObject.name);
                Destroy(gameObject);
            }
            
            // Builds the maps at startup, so lookups work before any map-change event arrives.
            InitObjectTiles();
        }

        /// <summary>
        /// Handlers are removed again in OnDisable, so a disabled registry neither clears nor
        /// rebuilds.
        /// </summary>
        void OnEnable()
        {
            E1010_Events.Reset.Register(Clear);
            E1010_Events.OnMapChange.Register(InitObjectTiles);
        }

        void OnDisable()
        {
            E1010_Events.Reset.Unregister(Clear);
            E1010_Events.OnMapChange.Unregister(InitObjectTiles);
        }

        /// <summary>
        /// Converts the world point to a cell of the position tilemap, then looks that cell up;
        /// returns null when no instance sits there.
        /// </summary>
        public T2020_ObjectTileInstance GetObjectInstance(Vector3 _pos)
        {
            var map = M2010_TilemapKeeper.GetPositionTilemap();
            var cell = map.WorldToCell(_pos);


            return GetObjectInstance(cell);
        }

        public T2020_ObjectTileInstance GetObjectInstance(Vector3Int _pos)
        {
            // TryGetValue leaves the out value at null when the cell has no entry, so a missing
            // cell gives null instead of throwing.
            model.tileInstances.TryGetValue(_pos, out T2020_ObjectTileInstance tileInstance);

            return tileInstance;
        }
    
        /// <summary>
        /// Scans every stored instance and keeps those whose tile equals the given one; the cost
        /// grows with the number of object tiles, and the result is a new list, empty when nothing
        /// matches.
        /// </summary>
        public List<T2020_ObjectTileInstance> GetObjectInstances(T1020_ObjectTile _toFind)
        {
            return model.tileInstances.Values.Where(tileInstance => tileInstance.tile == _toFind).ToList();
        }

        /// <summary>
        /// Guid.Empty marks a cell with no instance, so callers compare against it instead of
        /// checking for null.
        /// </summary>
        public Guid GetObjectGuid(Vector3Int _position)
        {
            var tileInstance = GetObjectInstance(_position);
            if (tileInstance == null)
                return Guid.Empty;

            return tileInstance.guid;
        }

        public T2021_MeterTileInstance GetMeterInstance(Vector3Int _pos)
        {
            // As with object instances, an absent cell yields null.
            model.meterInstances.TryGetValue(_pos, out T2021_MeterTileInstance tileInstance);
            return tileInstance;
        }

        public List<T2021_MeterTileInstance> GetMeterTileInstances(T1021_MeterTile _meterTile)
        {
            return model.meterInstances.Values.Where(tileInstance => tileInstance.tile == _meterTile).ToList();
        }
    
        public List<T2021_MeterTileInstance> GetMeterTileInstances()
        {
            // Returns null while the meter map has not been built, otherwise a new list of all
            // meter instances.
            return model.meterInstances?.Values.ToList();
        }
    
        private void Clear()
        {
            // The values are copied into a list before each one is released; a meter instance is
            // released here when it was also stored in tileInstances at its cell.
            model.tileInstances.Values.ToList().ForEach(tileInstance => tileInstance.Release());
            model.tileInstances.Clear();
            model.meterInstances.Clear();
        }

        private void InitObjectTiles()
        {
            // Replaces both dictionaries with new ones rather than clearing them, so lists handed
            // out earlier keep the old contents; the dropped instances no longer take game events.
            model.tileInstances?.Values.ToList().ForEach(tileInstance => tileInstance.Release());
            InitObjectTiles(out model.tileInstances, out model.meterInstances);
        }

        /// <summary>
        /// Fills two new dictionaries; when there is no active sub-tilemap or it has no object
        /// tilemap, both come back empty.
        /// </summary>
        private void InitObjectTiles(
            out Dictionary<Vector3Int, T2020_ObjectTileInstance> _tileInstances,
            out Dictionary<Vector3Int, T2021_MeterTileInstance> _meterInstances)
        {
            _tileInstances = new Dictionary<Vector3Int, T2020_ObjectTileInstance>();
            _meterInstances = new Dictionary<Vector3Int, T2021_MeterTileInstance>();

            var tilemap = M2010_TilemapKeeper.instance.GetObjectTilemap();
            if (tilemap is null)
            {
                return;
            }

            // Visits every cell inside the tilemap's bounds, empty ones included, so the work
            // follows the bounds area rather than the number of tiles.
            foreach (var position in tilemap.cellBounds.allPositionsWithin)
            {
                var localPlace = new Vector3Int(position.x, position.y, position.z);
                if (!tilemap.HasTile(localPlace)) continue;

                // Tiles of any other class are skipped, so only object tiles get instances.
                if (!(tilemap.GetTile(localPlace) is T1020_ObjectTile tile)) continue;

                T2020_ObjectTileInstance tileInstance = tile.CreateInstance(localPlace, tilemap);

                // The key is the instance's own LocalPlace; when two instances report the same
                // cell, the first one is kept.
                if (!_tileInstances.ContainsKey(tileInstance.LocalPlace))
                {
                    _tileInstances.Add(tileInstance.LocalPlace, tileInstance);
                }


                // Meter instances are stored in both maps under the same cell.
                if (tileInstance is T2021_MeterTileInstance tileInstanceMeter)
                {
                    // Unlike the guarded add above, Dictionary.Add throws if two meter instances
                    // report the same cell.
                    _meterInstances.Add(tileInstanceMeter.LocalPlace, tileInstanceMeter);
                    InitMeterInstance(tileInstanceMeter);
                }


                // Asks the tilemap to refresh this cell, so the tile's data is read again once its
                // instance exists.
                M2010_TilemapKeeper.instance.GetObjectTilemap().RefreshTile(localPlace);
            }
        }

        private void InitMeterInstance(T2021_MeterTileInstance _meterTileInstance)
        {
        }
    }
}
