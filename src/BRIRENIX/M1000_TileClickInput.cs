#region NameSpaces

using UnityEngine;
using UnityEngine.Tilemaps;

#endregion

namespace BRIRENIX
{
    /// <summary>
    /// Turns a mouse click into the cell under it and the first tile found there, checking the
    /// active sub-tilemap's maps in their GetTilemaps order, and raises OnTileClicked.
    /// </summary>
    public class M1000_TileClickInput : MonoBehaviour
    {
        #region MonoBehaviour

        private void Update()
        {
            if (!Input.GetMouseButtonDown(0) || Camera.main == null || M2010_TilemapKeeper.instance == null)
                return;

            Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The maps lie in the z = 0 plane.
            worldPos.z = 0;
            Vector3Int cell = M2010_TilemapKeeper.GetPositionTilemap().WorldToCell(worldPos);

            var maps = M2010_TilemapKeeper.instance.GetTilemaps();
            if (maps == null)
                return;

            foreach (Tilemap map in maps)
            {
                Tile tile = map.GetTile<Tile>(cell);
                if (tile != null)
                {
                    E1010_Events.OnTileClicked.Invoke(tile, cell, map);
                    return;
                }
            }
        }

        #endregion
    }
}
