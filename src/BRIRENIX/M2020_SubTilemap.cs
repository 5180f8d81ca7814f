/*
 * One map's set of four layer tilemaps, assigned in the inspector. The keeper picks the active set
 * and forwards its getters here, and ClearConnections wipes all tiles from the connection layer.
 * An unassigned layer comes back as null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M2020_SubTilemap : MonoBehaviour
    {
        [SerializeField] private Tilemap BaseMap;
        [SerializeField] private Tilemap ObjectMap;
        [SerializeField] private Tilemap ConnectionMap;
        [SerializeField] private Tilemap DecorationMap;
    
        /// <summary>
        /// Builds a new list on each call in a fixed order, object layer first, then connection,
        /// base and decoration; unassigned layers appear as null entries.
        /// </summary>
        public List<Tilemap> GetTilemaps()
        {
            List<Tilemap> maps = new List<Tilemap>();
            
            maps.Add(ObjectMap);
            maps.Add(ConnectionMap);
            maps.Add(BaseMap);
            maps.Add(DecorationMap);
            
            return maps;
        }
    
        public Tilemap GetBaseTilemap()
        {
            return BaseMap;
        }

        public Tilemap GetObjectTilemap()
        {
            return ObjectMap;
        }
    
        public Tilemap GetConnectionTilemap()
        {
            return ConnectionMap;
        }

        public void ClearConnections()
        {
            ConnectionMap.ClearAllTiles();
        }

        public Tilemap GetDecorationTilemap()
        {
            return DecorationMap;
        }
    }
}
