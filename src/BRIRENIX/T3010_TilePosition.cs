using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Marks a map cell by where this object stands.
    /// </summary>
    public class T3010_TilePosition : MonoBehaviour
    {
        public Vector3Int Get => M2010_TilemapKeeper.GetPositionTilemap().WorldToCell(transform.position);
    }
}
