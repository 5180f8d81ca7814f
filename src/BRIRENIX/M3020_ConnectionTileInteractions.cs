/*
 * When a connection tile is clicked, raises RemoveConnectionTile for that cell; the tile and map
 * arguments are not used.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M3020_ConnectionTileInteractions : MonoBehaviour
    {
        private void OnEnable()
        {
            E1010_Events.OnConnectionTileClicked.Register(HandleTileInteraction);
        }
    
        private void OnDisable()
        {
            E1010_Events.OnConnectionTileClicked.Unregister(HandleTileInteraction);
        }

        public void HandleTileInteraction(T1010_ConnectionTile tile, Vector3Int _position, Tilemap _map)
        {
            E1010_Events.RemoveConnectionTile.Invoke(_position);
        }
    }
}
