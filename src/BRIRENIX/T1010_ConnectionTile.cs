/*
 * Asset type for a connection tile that can be marked as an extension of another connection tile,
 * and that is changeable by default.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_Connection", menuName = "BRIRENIX/Tiles/Connection Tile", order = 0)]
    public class T1010_ConnectionTile : T1000_BaseTile
    {
        public bool isExtension;
        public T1010_ConnectionTile extensionOf;

        public bool canBeChanged = true;
    }
}
