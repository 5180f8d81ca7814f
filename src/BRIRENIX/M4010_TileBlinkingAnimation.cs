/*
 * Shows and hides a highlight on the decoration layer of the active sub-tilemap in answer to the
 * blink and stop events. Blinking places the configured tile at the cell; stopping sets that cell
 * to null.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M4010_TileBlinkingAnimation : MonoBehaviour
    {
        public TileBase blinkTile;
    
        private void OnEnable()
        {
            E1010_Events.BlinkTile.Register(BlinkTile);
            E1010_Events.StopBlinkTile.Register(StopBlinkTile);
        }
    
        private void OnDisable()
        {
            E1010_Events.BlinkTile.Unregister(BlinkTile);
            E1010_Events.StopBlinkTile.Unregister(StopBlinkTile);
        }

        void BlinkTile(Vector3Int _tilePos)
        {
            // SetTile replaces whatever decoration was already at this cell, and stopping leaves
            // the cell empty rather than bringing that decoration back.
            M2010_TilemapKeeper.instance.GetDecorationTilemap().SetTile(_tilePos, blinkTile);
        }

        void StopBlinkTile(Vector3Int _tilePos)
        {
            M2010_TilemapKeeper.instance.GetDecorationTilemap().SetTile(_tilePos, null);

        }
    
        void CheckTile(Vector3Int _tilePos)
        {
            Tilemap[] maps = {M2010_TilemapKeeper.instance.GetConnectionTilemap (), M2010_TilemapKeeper.instance.GetObjectTilemap ()};
            bool free = U1000_TilemapUtilities.cellIsFree (_tilePos, maps);
        }
    }
}
