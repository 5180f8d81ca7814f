/*
 * Asset that places an SMGW instance on a tilemap cell, giving it a new Guid, the cell's world
 * position, an "x,y" name and the tile's default dispatch rate.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_SMGW", menuName = "BRIRENIX/Tiles/SMGW Tile", order = 0)]
    public class T1022_SMGWTile : T1020_ObjectTile
    {
        public override T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            return new T2022_SMGWTileInstance(Guid.NewGuid(), _localPlace, _map.CellToWorld(_localPlace), _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this);
        }
    }
}
