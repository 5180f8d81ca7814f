/*
 * Shows a flip animation at a tile cell whenever a tile is added, changed or removed. The event
 * handlers load the outgoing sprite into oldTileRenderer and the incoming one into
 * newTileRenderer, then PlayTileFlipAnimation moves flipObject to the cell and fires the animator
 * trigger. Handlers are subscribed in OnEnable and unsubscribed in OnDisable, so only an enabled
 * component reacts.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class A1010_TileFlipAnimation : MonoBehaviour
    {
        /// <summary>
        /// Hashed once so each SetTrigger call skips the string-to-id conversion.
        /// </summary>
        private static readonly int FlipTile = Animator.StringToHash("FlipTile");

        public Animator animator;
        public GameObject flipObject;
        public SpriteRenderer oldTileRenderer;
        public SpriteRenderer newTileRenderer;
        public GameObject activator;

        private void OnEnable()
        {
            E1010_Events.RemovedTile.Register(RemovedTile);
            E1010_Events.AddedTile.Register(AddedTile);
            E1010_Events.ChangedTile.Register(ChangedTile);
            if (activator != null)
            {
                // The activator is switched off every time the component is enabled; nothing in
                // this class switches it back on.
                activator.SetActive(false);
            }
        }

        private void OnDisable()
        {
            E1010_Events.RemovedTile.Unregister(RemovedTile);
            E1010_Events.AddedTile.Unregister(AddedTile);
            E1010_Events.ChangedTile.Unregister(ChangedTile);
        }

        /// <summary>
        /// Overload for callers that know which tilemap holds the cell; the other overload falls
        /// back to the position tilemap.
        /// </summary>
        public void AddedTile(Vector3Int _cell, T1000_BaseTile _newTile, Tilemap _mapToUse)
        {
            oldTileRenderer.sprite = null;
            newTileRenderer.sprite = _newTile != null ? _newTile.sprite : null;
            PlayTileFlipAnimation(_cell, _mapToUse);
        }

        public void AddedTile(Vector3Int _cell, T1000_BaseTile _newTile)
        {
            oldTileRenderer.sprite = null;
            newTileRenderer.sprite = _newTile != null ? _newTile.sprite : null;
            PlayTileFlipAnimation(_cell);
        }

        private void ChangedTile(Vector3Int _cell, T1000_BaseTile _oldTile, T1000_BaseTile _newTile)
        {
            oldTileRenderer.sprite = _oldTile != null ? _oldTile.sprite : null;
            newTileRenderer.sprite = _newTile != null ? _newTile.sprite : null;
            PlayTileFlipAnimation(_cell);
        }

        private void RemovedTile(Vector3Int _cell, T1000_BaseTile _oldTile)
        {
            // With a null old tile the old renderer keeps whatever sprite it showed last, while
            // the other handlers clear or overwrite it.
            if (_oldTile != null)
            {
                oldTileRenderer.sprite = _oldTile.sprite;
            }
            newTileRenderer.sprite = null;
            PlayTileFlipAnimation(_cell);
        }

        public void PlayTileFlipAnimation(Vector3Int _cell, Tilemap _mapToUse = null)
        {
            // Without a tilemap argument, the position tilemap from M2010_TilemapKeeper converts
            // the cell to world space.
            var worldPosition = (_mapToUse ?? M2010_TilemapKeeper.GetPositionTilemap()).CellToWorld(_cell);
            flipObject.SetActive(true);
            flipObject.transform.position = worldPosition;
            animator.SetTrigger(FlipTile);
        }
    }
}
