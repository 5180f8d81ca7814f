/*
 * Passes a pop-up tile click, with its tile, cell and map, straight on to the open-or-close pop-up
 * event.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M3030_ObjectTileInteractions : MonoBehaviour
    {
        private void OnEnable()
        {
            E1010_Events.OnPopUpTileClicked.Register(HandleTileInteraction);
        }
    
        private void OnDisable()
        {
            E1010_Events.OnPopUpTileClicked.Unregister(HandleTileInteraction);
        }
    
        public void HandleTileInteraction(T1001_PopUpTile _tile, Vector3Int _position, Tilemap _map)
        {
            E1010_Events.OnOpenOrClosePopUpTile.Invoke(_tile, _position, _map);
        }
    }
}
