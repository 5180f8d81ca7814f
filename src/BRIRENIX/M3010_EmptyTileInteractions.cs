/*
 * When an empty tile is clicked, raises AddConnectionTile for that cell; the tile and map
 * arguments are not used.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M3010_EmptyTileInteractions : MonoBehaviour
    {
        private void OnEnable()
        {
            E1010_Events.OnEmptyTileClicked.Register(HandleTileInteraction);
        }
    
        private void OnDisable()
        {
            E1010_Events.OnEmptyTileClicked.Unregister(HandleTileInteraction);
        }

        public void HandleTileInteraction(T1030_EmptyTile tile, Vector3Int _position, Tilemap _map)
        {
            E1010_Events.AddConnectionTile.Invoke(_position);
        }
    }
}
