// Stand-in for Unity's UnityEngine.GridLayout and UnityEngine.Grid (plain replacement for the engine; not Unity's code).
using System;

namespace UnityEngine
{
    // Cell <-> local/world coordinates for rectangle and hexagon layouts.
    // Hexagon: pointy top, cell (x,y) centred at ((x + 0.5*(y odd)) * w, y * 0.75 * h);
    // odd rows (negative ones too) sit half a cell to the right of even rows.
    public abstract class GridLayout : Behaviour
    {
        public enum CellLayout { Rectangle = 0, Hexagon = 1, Isometric = 2, IsometricZAsY = 3 }

        public Vector3 cellSize => LayoutCellSize();
        public CellLayout cellLayout => LayoutKind();
        protected abstract Vector3 LayoutCellSize();
        protected abstract CellLayout LayoutKind();

        public Vector3 CellToLocal(Vector3Int _cell)
        {
            Vector3 s = cellSize;
            if (cellLayout != CellLayout.Hexagon)
                return new Vector3(_cell.x * s.x, _cell.y * s.y, _cell.z * s.z);
            float shift = (_cell.y & 1) != 0 ? 0.5f : 0f;
            return new Vector3((_cell.x + shift) * s.x, _cell.y * 0.75f * s.y, _cell.z * s.z);
        }

        public Vector3Int LocalToCell(Vector3 _local)
        {
            Vector3 s = cellSize;
            int z = s.z != 0 ? Mathf.RoundToInt(_local.z / s.z) : 0;
            if (cellLayout != CellLayout.Hexagon)
                return new Vector3Int(Mathf.FloorToInt(_local.x / s.x + 1e-4f), Mathf.FloorToInt(_local.y / s.y + 1e-4f), z);
            // The cell whose hexagon holds the point: smallest "hex norm" among nearby centres
            // (norm <= 1 exactly inside the hexagon of width s.x and height s.y).
            int row = Mathf.RoundToInt(_local.y / (0.75f * s.y));
            Vector3Int best = new Vector3Int(0, 0, z);
            float bestNorm = float.MaxValue;
            for (int y = row - 1; y <= row + 1; y++)
            {
                int col = Mathf.RoundToInt(_local.x / s.x - ((y & 1) != 0 ? 0.5f : 0f));
                for (int x = col - 1; x <= col + 1; x++)
                {
                    Vector3 c = CellToLocal(new Vector3Int(x, y, z));
                    float dx = Math.Abs(_local.x - c.x) / (s.x / 2f), dy = Math.Abs(_local.y - c.y) / (s.y / 4f);
                    float norm = Math.Max(dx, (dx + dy) / 2f);
                    if (norm < bestNorm) { bestNorm = norm; best = new Vector3Int(x, y, z); }
                }
            }
            return best;
        }

        public Vector3 CellToWorld(Vector3Int _cell) => transform.position + CellToLocal(_cell);
        public Vector3Int WorldToCell(Vector3 _world) => LocalToCell(_world - transform.position);
    }

    public class Grid : GridLayout
    {
        [SerializeField] private Vector3 m_CellSize = new Vector3(1, 1, 0);
        [SerializeField] private CellLayout m_CellLayout = CellLayout.Rectangle;

        public new Vector3 cellSize { get => m_CellSize; set => m_CellSize = value; }
        public new CellLayout cellLayout { get => m_CellLayout; set => m_CellLayout = value; }
        protected override Vector3 LayoutCellSize() => m_CellSize;
        protected override CellLayout LayoutKind() => m_CellLayout;
    }
}
