/*
 * Asset for EMT tiles; each placed cell gets a stage 1 to 5 instance with a new Guid, the cell's
 * world position and an "x,y" name.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_EMT", menuName = "BRIRENIX/Tiles/EMT Tile", order = 0)]
    public class T1023_EMTTile : T1020_ObjectTile
    {
        public override T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            return new T20231_EMTStage1to5TileInstance(Guid.NewGuid(), _localPlace, _map.CellToWorld(_localPlace), _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this);
        }
    }
}
