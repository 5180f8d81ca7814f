using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    /// <summary>
    /// Changes tiles on tilemaps.
    /// </summary>
    public class C1030_SetConnectionTiles : MonoBehaviour
    {
        /// <summary>
        /// The Tile that will be placed unfinished on Tilemaps.
        /// </summary>
        public T1010_ConnectionTile connectionTileUnfinished;
        /// <summary>
        /// The animator object that handles animations.
        /// </summary>
        private C1031_ConnectionTileAnimation tileAnimator;

        /// <summary>
        /// Init Component
        /// </summary>
        private void Awake()
        {
            // The animator is created in Awake, so animations must not start before this component
            // has awoken.
            tileAnimator = new C1031_ConnectionTileAnimation();
        }

        /// <summary>
        /// Sets all connections on a path with given tile.
        /// </summary>
        /// <param name="_path">The path that needs to be set.</param>
        /// <param name="_tile">The tile to be placed.</param>
        public void SetTilesOnPath(List<Vector3Int> _path, T1010_ConnectionTile _tile)
        {
            // A null path does nothing; an empty path also places no tiles.
            if (_path == null)
                return;

            foreach (var position in _path)
            {
                SetTile(position, _tile);
            }
        }

        /// <summary>
        /// Adds a tile to the connection tilemap at the given position.
        /// </summary>
        /// <param name="_pos">The position.</param>
        public void AddTile(Vector3Int _pos)
        {
            // The event is raised after the tile is placed, so listeners see the map already
            // changed.
            SetTile(_pos, connectionTileUnfinished);
            E1010_Events.AddedTile.Invoke(_pos, connectionTileUnfinished);
        }
        /// <summary>
        /// Removes a tile from the connection tilemap at the given position.
        /// </summary>
        /// <param name="_pos">The position.</param>
        public void RemoveTile(Vector3Int _pos)
        {
            // The old tile is read before removal so listeners get what was there, which is null
            // if the cell held no connection tile.
            var oldTile = M2010_TilemapKeeper.instance.GetConnectionTilemap().GetTile(_pos) as T1010_ConnectionTile;
            SetTile(_pos, null);
            E1010_Events.RemovedTile.Invoke(_pos, oldTile);
        }
        /// <summary>
        /// Changes a tile on the connection tilemap at the given position.
        /// </summary>
        /// <param name="_pos">The position.</param>
        public void ChangeTile(Vector3Int _pos, T1010_ConnectionTile _tile)
        {
            var oldTile = M2010_TilemapKeeper.instance.GetConnectionTilemap().GetTile(_pos) as T1010_ConnectionTile;
            // Unlike SetTile, this raises ChangedTile with the old and new tiles, which the
            // animation relies on.
            M2010_TilemapKeeper.instance.GetConnectionTilemap().SetTile(_pos, _tile);
            E1010_Events.ChangedTile.Invoke(_pos, oldTile, _tile);
        }
        /// <summary>
        /// Sets the connection unfinished tile to the given position.
        /// </summary>
        /// <param name="_pos">The position.</param>
        public void SetTile(Vector3Int _pos)
        {
            // Places the unfinished tile without raising an event, unlike AddTile.
            M2010_TilemapKeeper.instance.GetConnectionTilemap().SetTile(_pos, connectionTileUnfinished);
        }

        /// <summary>
        /// Sets a tile to the given position.
        /// </summary>
        /// <param name="_pos">The position.</param>
        /// <param name="_tile">The tile.</param>
        private void SetTile(Vector3Int _pos, T1010_ConnectionTile _tile)
        {
            M2010_TilemapKeeper.instance.GetConnectionTilemap().SetTile(_pos, _tile);
        }

        /// <summary>
        /// Animator for placing the connection onto the objects.
        /// </summary>
        /// <param name="_connection">Connection.</param>
        /// <param name="_AnimationDoneCallback">Animation callback.</param>
        /// <param name="_tile">Tile to be animated.</param>
        public void AnimateConnectionTiles(C2010_Connection _connection, System.Action<C2010_Connection> _AnimationDoneCallback, T1010_ConnectionTile _tile)
        {
            // The coroutine runs on this component, so disabling or destroying it stops the
            // animation before the callback runs.
            StartCoroutine(tileAnimator.AnimateConnectionTiles(_connection, _AnimationDoneCallback, this, _tile));
        }
    }
}
