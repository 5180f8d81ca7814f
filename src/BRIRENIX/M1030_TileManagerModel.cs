/*
 * Holds the cell-to-instance maps that the object-tile registry builds, rebuilds and empties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX
{
    public class M1030_TileManagerModel : MonoBehaviour
    {
        // Dictionaries for faster access to instances
        public Dictionary<Vector3Int, T2020_ObjectTileInstance> tileInstances;
        public Dictionary<Vector3Int, T2021_MeterTileInstance> meterInstances;
    }
}
