/*
 * Asset type for a tile that carries a text box prefab and, optionally, a fixed cell for its
 * pop-up.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_PopUp", menuName = "BRIRENIX/Tiles/PopUp Tile", order = 0)]
    public class T1001_PopUpTile : T1000_BaseTile
    {
        public GameObject textBoxPrefab;
        /// <summary>
        /// When true, popUpPosition is meant to be used as the pop-up cell.
        /// </summary>
        public bool setPopUpPosition;
        public Vector3Int popUpPosition;
    }
}
