/*
 * Asset for control box tiles that carries a ControlBoxType; CreateInstance passes the asset
 * itself twice to the control box instance it makes for each cell.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_ControlBox", menuName = "BRIRENIX/Tiles/Control Box Tile", order = 0)]
    public class T1026_ControlBoxTile : T1020_ObjectTile
    {
        public ControlBoxType controlBoxType;

        public override T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            return new T2026_ControlBoxInstance(Guid.NewGuid(), _localPlace, _map.CellToWorld(_localPlace), _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this, this);
        }
    }
}
