/*
 * Variant of the EMT tile asset that overrides CreateInstance, so its cells get a stage 6 instance
 * instead of the stage 1 to 5 instance the parent makes.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_EMTStage6", menuName = "BRIRENIX/Tiles/Stage 6 EMT Tile", order = 0)]
    public class T10232_EMTStage6Tile : T1023_EMTTile
    {
        public override T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            return new T20232_EMTStage6TileInstance(Guid.NewGuid(), _localPlace, _map.CellToWorld(_localPlace), _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this);
        }
    }
}
