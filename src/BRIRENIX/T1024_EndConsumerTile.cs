/*
 * Asset for end consumer tiles; CreateInstance builds an end consumer instance per cell with a new
 * Guid, its world position, an "x,y" name and the default dispatch rate.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_EndConsumer", menuName = "BRIRENIX/Tiles/End Consumer Tile", order = 0)]
    public class T1024_EndConsumerTile : T1020_ObjectTile
    {
        public override T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            return new T2024_EndConsumerTileInstance(Guid.NewGuid(), _localPlace, _map.CellToWorld(_localPlace), _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this);
        }
    }
}
