/*
 * Guides the player in drawing a connection from hintStartPos to hintEndPos by pointing a click
 * hint at the next empty cell along a searched path. After a delay from settings, it searches a
 * path over empty cells and unfinished connection tiles. It then walks the path past cells that
 * already hold tiles. Clicks and tile removals restart this. Once a new connection between the
 * start and end tile types exists, the helper stops for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class TUT2020_ClickHintSender : MonoBehaviour
    {
        public T1020_ObjectTile StartTile;
        public T1020_ObjectTile EndTile;
        public Vector3Int hintStartPos;
        public Vector3Int hintEndPos;
        public T1010_ConnectionTile connectionTileUnfinished;
        Vector3Int currentPosition;
        Vector3Int Highlight;

        /// <summary>
        /// Read from settings on each access.
        /// </summary>
        int secondsToWaitBeforeShow => G3020_SettingsManager.GetSettings().clickHintShowTime.Value;

        /// <summary>
        /// Looked up from the tilemap keeper each time it is used.
        /// </summary>
        public Tilemap ConnectionTileMap => M2010_TilemapKeeper.instance.GetConnectionTilemap();

        private C1040_PathSearch search;
        
        /// <summary>
        /// Set once the target connection exists; blocks further click and removal handling.
        /// </summary>
        private bool isDone;

        private void OnEnable()
        {
            E1010_Events.OnTileClicked.Register(OnTileClicked);
            E1010_Events.OnNewConnection.Register(OnNewConnection);
            E1010_Events.OnConnectionTileClicked.Register(OnTileRemoved);
            E1010_Events.OnLevelStart.Register(StartAnimation);
        }

        private void OnDisable()
        {
            E1010_Events.OnTileClicked.Unregister(OnTileClicked);
            E1010_Events.OnNewConnection.Unregister(OnNewConnection);
            E1010_Events.OnConnectionTileClicked.Unregister(OnTileRemoved);
            E1010_Events.OnLevelStart.Unregister(StartAnimation);
            StopAllCoroutines();
            E1010_Events.HideClickHint.Invoke();
        }

        private void Awake()
        {
            search = new C1040_PathSearch();
        }

        /// <summary>
        /// Matches by the tiles' runtime types, so any connection between those two tile types
        /// counts.
        /// </summary>
        private void OnNewConnection(C2010_Connection _connection)
        {
            if (!_connection.IsConnectionOfTypes(StartTile.GetType(), EndTile.GetType()))
            {
                return;
            }
            
            StopAllCoroutines();
            isDone = true;
            E1010_Events.HideClickHint.Invoke();
        }

        /// <summary>
        /// Always restarts from hintStartPos and cancels any pending hint, so only one countdown
        /// runs at a time.
        /// </summary>
        private void StartAnimation()
        {
            E1010_Events.HideClickHint.Invoke();
            currentPosition = hintStartPos;
            StopAllCoroutines();
            StartCoroutine(WaitBeforeShow());
        }

        /// <summary>
        /// Candidate cells are the empty cells inside the connection tilemap's bounds plus cells
        /// holding connectionTileUnfinished. The latter are also passed to the search as connection
        /// tiles. If no path is found, no hint is shown.
        /// </summary>
        IEnumerator WaitBeforeShow()
        {
            yield return new WaitForSeconds(secondsToWaitBeforeShow);
            var pathCandidates = new List<Vector3Int>();
            var connectionTiles = new List<Vector3Int>();
            foreach (var tilePos in ConnectionTileMap.cellBounds.allPositionsWithin)
            {
                if (!ConnectionTileMap.HasTile(tilePos))
                {
                    pathCandidates.Add(tilePos);
                    continue;
                }
                
                var unfinishedTile = ConnectionTileMap.GetTile(tilePos) as T1010_ConnectionTile;
                if (unfinishedTile != null && unfinishedTile == connectionTileUnfinished)
                {
                    pathCandidates.Add(tilePos);    
                    connectionTiles.Add(tilePos);    
                }
            }
            C2011_Path path = 
                search.SearchSinglePath(currentPosition, hintEndPos, 
                    pathCandidates, new List<Vector3Int>(), connectionTiles);
            if (path == null) yield break;
            // Walks the path in order. Each tiled cell becomes lastConnection, and the first empty
            // cell becomes the hint. For a path A, B, C where only A and B have tiles, the hint
            // goes to C and currentPosition becomes B.
            Vector3Int lastConnection = currentPosition;
            foreach (Vector3Int node in path.CompletePath)
            {
                if (ConnectionTileMap.HasTile(node))
                {
                    lastConnection = node;
                }
                else
                {
                    currentPosition = lastConnection;
                    Highlight = node;
                    break;
                }
            }
            E1010_Events.ShowClickHint.Invoke(Highlight);
        }

        /// <summary>
        /// A click next to currentPosition moves it to the clicked cell. If that cell is also next
        /// to hintEndPos, no new hint is started. Any other click restarts the countdown from
        /// hintStartPos.
        /// </summary>
        private void OnTileClicked(Tile _tile, Vector3Int _pos, Tilemap _map)
        {
            if (isDone)
            {
                return;
            }
            
            E1010_Events.HideClickHint.Invoke();
            if (U1000_TilemapUtilities.IsNeighbor(currentPosition, _pos))
            {
                currentPosition = _pos;
                if (U1000_TilemapUtilities.IsNeighbor(currentPosition, hintEndPos))
                {
                    return;
                }
            }
            StartAnimation();
        }
        private void OnTileRemoved(T1010_ConnectionTile _connectionTile, Vector3Int _pos, Tilemap _map)
        {
            if (isDone)
            {
                return;
            }
            
            StartAnimation();
        }
    }
}
