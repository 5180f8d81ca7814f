// Stand-in for Unity's UnityEngine.Tilemaps.Tilemap and ITilemap (plain replacement for the engine; not Unity's code).
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    // Tiles by cell (nothing is drawn).
    // Layout comes from the Grid in the parents; coordinates include this object's position.
    public sealed class Tilemap : GridLayout
    {
        private readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        private ITilemap view;

        public Grid layoutGrid
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Grid g = t.GetComponent<Grid>();
                    if (g != null) return g;
                }
                return null;
            }
        }

        protected override Vector3 LayoutCellSize() { Grid g = layoutGrid; return g != null ? g.cellSize : new Vector3(1, 1, 0); }
        protected override CellLayout LayoutKind() { Grid g = layoutGrid; return g != null ? g.cellLayout : CellLayout.Rectangle; }

        private ITilemap View => view ??= new ITilemap(this);

        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out TileBase t) && t != null ? t : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;
        public bool HasTile(Vector3Int position) => GetTile(position) != null;

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
            {
                tiles.Remove(position);
                return;
            }
            tiles[position] = tile;
            tile.RefreshTile(position, View);
        }

        public void ClearAllTiles()
        {
            tiles.Clear();
        }

        // Asks the tile for its data again (the sprite it would draw).
        public void RefreshTile(Vector3Int position)
        {
            TileData data = new TileData();
            GetTile(position)?.GetTileData(position, View, ref data);
        }

        // Smallest box holding every set tile (size 0 when empty).
        public BoundsInt cellBounds
        {
            get
            {
                bool any = false;
                Vector3Int min = Vector3Int.zero, max = Vector3Int.zero;
                foreach (var pair in tiles)
                {
                    if (pair.Value == null) continue;
                    Vector3Int p = pair.Key;
                    if (!any) { min = max = p; any = true; continue; }
                    min = new Vector3Int(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3Int(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
                return any ? new BoundsInt(min, max - min + Vector3Int.one) : new BoundsInt(Vector3Int.zero, Vector3Int.zero);
            }
        }

        // x fastest, then y, then z.
        public TileBase[] GetTilesBlock(BoundsInt bounds)
        {
            Vector3Int s = bounds.size;
            TileBase[] block = new TileBase[System.Math.Max(0, s.x * s.y * s.z)];
            for (int z = 0; z < s.z; z++)
                for (int y = 0; y < s.y; y++)
                    for (int x = 0; x < s.x; x++)
                        block[x + y * s.x + z * s.x * s.y] = GetTile(bounds.position + new Vector3Int(x, y, z));
            return block;
        }
    }

    // What a tile sees of its tilemap while giving its data.
    public class ITilemap
    {
        private readonly Tilemap map;
        internal ITilemap(Tilemap _map) { map = _map; }
        public void RefreshTile(Vector3Int position) => map.RefreshTile(position);
    }
}
