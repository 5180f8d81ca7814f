// Stand-in for ProChart's CP.ProChart.LabelPosition, BarChart and LineChart (small working replacement; not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

namespace CP.ProChart
{
    // A value and where its label goes, in the chart's local rect coordinates.
    public class LabelPosition
    {
        public Vector2 position;
        public float value;

        public LabelPosition(Vector2 _position, float _value) { position = _position; value = _value; }
    }

    // Lays the data out over the chart's RectTransform rect: the value axis runs from min(0, smallest
    // value) at the bottom to max(0, largest value) at the top, split into axisYDivisions steps.
    public abstract class Chart : MonoBehaviour
    {
        public int axisYDivisions = 4;
        [SerializeField] protected List<Color> colors = new List<Color>();
        protected ChartData2D data;

        public void SetValues(ref ChartData2D _data) { data = _data; }

        public void SetColor(int _row, Color _color)
        {
            while (colors.Count <= _row) colors.Add(Color.white);
            colors[_row] = _color;
        }

        protected Rect Area
        {
            get { var rt = GetComponent<RectTransform>(); return rt != null ? rt.rect : new Rect(); }
        }

        protected bool HasData => data != null && data.Rows > 0 && data.Columns > 0;

        // x of a column on the axis, and of row _row's point in that column.
        protected abstract float ColumnX(int _column);
        protected virtual float CellX(int _row, int _column) => ColumnX(_column);

        private void Range(out float _min, out float _max)
        {
            _min = 0; _max = 0;
            for (int r = 0; r < data.Rows; r++)
                for (int c = 0; c < data.Columns; c++)
                {
                    _min = Mathf.Min(_min, data[r, c]);
                    _max = Mathf.Max(_max, data[r, c]);
                }
            if (_max <= _min) _max = _min + 1;
        }

        protected float ValueY(float _value)
        {
            Range(out float min, out float max);
            return Area.y + (_value - min) / (max - min) * Area.height;
        }

        protected LabelPosition CellLabel(int _row, int _column, float _offset)
        {
            if (!HasData || _row < 0 || _row >= data.Rows || _column < 0 || _column >= data.Columns) return null;
            float value = data[_row, _column];
            return new LabelPosition(new Vector2(CellX(_row, _column), ValueY(value) + (value < 0 ? -_offset : _offset)), value);
        }

        // One per column along the bottom; the value is the column number.
        public LabelPosition[] GetAxisXPositions()
        {
            if (!HasData) return null;
            var positions = new LabelPosition[data.Columns];
            for (int c = 0; c < positions.Length; c++)
                positions[c] = new LabelPosition(new Vector2(ColumnX(c), Area.y), c);
            return positions;
        }

        // axisYDivisions + 1 evenly spaced ticks from the bottom to the top of the value axis.
        public LabelPosition[] GetAxisYPositions()
        {
            if (!HasData) return null;
            Range(out float min, out float max);
            int steps = Mathf.Max(1, axisYDivisions);
            var positions = new LabelPosition[steps + 1];
            for (int i = 0; i <= steps; i++)
            {
                float value = min + (max - min) * i / steps;
                positions[i] = new LabelPosition(new Vector2(Area.x, ValueY(value)), value);
            }
            return positions;
        }
    }

    // Bars: each column takes an equal share of the width, its rows side by side within it.
    public class BarChart : Chart
    {
        protected override float ColumnX(int _column) => CellX(-1, _column);

        protected override float CellX(int _row, int _column)
        {
            float share = _row < 0 ? 0.5f : (_row + 0.5f) / data.Rows;
            return Area.x + Area.width / data.Columns * (_column + share);
        }

        // Above the bar's top by _offset (below it for a negative value); null outside the data.
        public LabelPosition GetLabelPosition(int _row, int _column, float _offset = 0f) => CellLabel(_row, _column, _offset);
    }

    // Lines: the columns' points spread from the left edge to the right edge.
    public class LineChart : Chart
    {
        protected override float ColumnX(int _column)
            => data.Columns > 1 ? Area.x + Area.width * _column / (data.Columns - 1) : Area.center.x;

        // At the point; null outside the data.
        public LabelPosition GetLabelPosition(int _row, int _column) => CellLabel(_row, _column, 0f);
    }
}
