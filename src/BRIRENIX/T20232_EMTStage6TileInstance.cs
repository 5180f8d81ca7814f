using System;
using System.Linq;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// The EMT of stage 6, which has to reach the tiles marked as endpoints before redispatching.
    /// </summary>
    public class T20232_EMTStage6TileInstance : T2023_EMTTileInstance
    {
        public T20232_EMTStage6TileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T10232_EMTStage6Tile tile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
        }

        /// <summary>
        /// True once a tile of every endpoint type (all but None) is connected to this EMT.
        /// </summary>
        public bool CheckIfEndpointsConnected()
        {
            foreach (EndpointType _type in Enum.GetValues(typeof(EndpointType)))
            {
                if (_type != EndpointType.None && !connectedTiles.Any(_tile => _tile.tile.endpointType == _type))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
