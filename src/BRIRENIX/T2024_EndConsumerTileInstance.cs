using System;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// A placed end consumer; the end-user app reads its gateway through connectedSMGW.
    /// </summary>
    public class T2024_EndConsumerTileInstance : T2020_ObjectTileInstance
    {
        public T2024_EndConsumerTileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1024_EndConsumerTile tile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
        }
    }
}
