// Stand-in for ProChart's CP.ProChart.ChartData2D (small working replacement; not the vendor's code).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CP.ProChart
{
    // Rows x columns of values; setting a cell past the end grows the data (new cells are 0).
    [Serializable]
    public class ChartData2D
    {
        [SerializeField] private int rows, columns;
        [SerializeField] private List<float> values = new List<float>();   // row by row

        public int Rows => rows;
        public int Columns => columns;

        public float this[int _row, int _column]
        {
            get
            {
                if (_row < 0 || _row >= rows || _column < 0 || _column >= columns) throw new IndexOutOfRangeException();
                return values[_row * columns + _column];
            }
            set
            {
                if (_row < 0 || _column < 0) throw new IndexOutOfRangeException();
                if (_row >= rows || _column >= columns) Resize(Math.Max(rows, _row + 1), Math.Max(columns, _column + 1));
                values[_row * columns + _column] = value;
            }
        }

        private void Resize(int _rows, int _columns)
        {
            var grown = new List<float>(new float[_rows * _columns]);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                    grown[r * _columns + c] = values[r * columns + c];
            values = grown;
            rows = _rows;
            columns = _columns;
        }
    }
}
