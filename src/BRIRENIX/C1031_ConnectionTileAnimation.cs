using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Animation that is getting played when a new connection is established.
    /// </summary>
    public class C1031_ConnectionTileAnimation
    {
        /// <summary>
        /// Animation that is getting played when a new connection is established.
        /// </summary>
        public IEnumerator AnimateConnectionTiles(C2010_Connection _connection, System.Action<C2010_Connection> _AnimationDoneCallback, C1030_SetConnectionTiles _tileSetter, T1010_ConnectionTile _tile)
        {
            // A connection with no changeable path never runs the callback and never sets
            // isAnimating.
            if (_connection.GetChangeablePath() == null)
            {
                //nothing to do
                yield break;
            }

            _connection.isAnimating = true;
            var tilesTochange = _connection.GetChangeablePath();
            // A copy is animated so reversing the order does not change the connection's own list.
            var copy = new List<Vector3Int>();
            copy.AddRange(tilesTochange);

            // The tiles run from start to target; when the target has the higher animation
            // priority, they are coloured from the target end.
            if (_connection.StartObject.tile.animationPriority < _connection.TargetObject.tile.animationPriority)
            {
                copy.Reverse();
            }

            foreach (var position in copy)
            {
                // Setting isAnimating to false from outside stops the animation, and the callback
                // is then never run.
                if (!_connection.isAnimating)
                {
                    yield break;
                }
                _tileSetter.ChangeTile(position, _tile);
                // Each tile changes 0.32 s after the one before, so a path of 10 tiles takes about
                // 3.2 s.
                yield return new WaitForSeconds(0.32f);
            }
            _connection.isAnimating = false;
            // The callback is optional; null skips it.
            _AnimationDoneCallback?.Invoke(_connection);
        }
    }
}
