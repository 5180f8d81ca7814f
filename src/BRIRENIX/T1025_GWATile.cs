/*
 * Asset for GWA tiles; each placed cell gets a GWA instance with a new Guid, the cell's world
 * position, an "x,y" name and the default dispatch rate.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_GWA", menuName = "BRIRENIX/Tiles/GWA Tile", order = 0)]
    public class T1025_GWATile : T1020_ObjectTile
    {
        public override T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            return new T2025_GWATileInstance(Guid.NewGuid(), _localPlace, _map.CellToWorld(_localPlace), _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this);
        }
    }
}
