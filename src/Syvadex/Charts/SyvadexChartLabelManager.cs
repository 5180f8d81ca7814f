/*
 * Keeps three pools of label components of type T, one for cell values and one for each axis, in
 * step with a chart that a subclass exposes through CurrentChartData and the position lookups.
 * OnEnable builds the prepared number of each from its template once. Every Update calls
 * SetLabels, which places one value label per data cell, then the x-axis and y-axis labels. Each
 * pool grows on demand when there are more positions than labels, and surplus labels are hidden
 * rather than destroyed. The subclass decides what a label shows through the SetValueLabel,
 * SetXAxisLabel and SetYAxisLabel hooks.
 */
using System.Collections.Generic;
using CP.ProChart;
using UnityEngine;

namespace Syvadex.Charts
{
    public abstract class SyvadexChartLabelManager<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        /// <summary>
        /// Pools are indexed by position and only ever appended to, so an index reused on a later
        /// frame gets the same label object.
        /// </summary>
        protected List<T> valueLabels = new List<T>();
        protected List<T> xAxisLabels = new List<T>();
        protected List<T> yAxisLabels = new List<T>();


        //setup
        public GameObject labelTemplate;

        public GameObject xAxisLabelTemplate;

        public GameObject yAxisLabelTemplate;

        /// <summary>
        /// Not read in this class; SyvadexBarChartLabelManager passes it to
        /// BarChart.GetLabelPosition, while the line-chart variant ignores it.
        /// </summary>
        public float labelOffset;

        public int preparedValueLabels;

        public int preparedYLabels;

        public int preparedXLabels;

        public Transform valueAxisLabelParent;

        public Transform xAxisLabelParent;

        public Transform yAxisLabelParent;


        protected bool areLabelsInit;


        protected abstract LabelPosition GetLabelPosition(int _row, int _column);

        protected abstract LabelPosition[] GetAxisXPositions();

        protected abstract LabelPosition[] GetAxisYPositions();

        protected abstract void SetValueLabel(T _label, LabelPosition _position);

        protected abstract void SetXAxisLabel(int _labelNumber, T _label, LabelPosition _position);

        protected abstract void SetYAxisLabel(int _labelNumber, T _label, LabelPosition _position);


        /// <summary>
        /// Defaults to null; a subclass must override it, because SetLabels and SetValue read
        /// Columns and Rows from it every frame.
        /// </summary>
        protected virtual ChartData2D CurrentChartData => null;

        
        protected virtual void OnEnable()
        {
            // Guarded so re-enabling the object does not instantiate another prepared batch.
            if (!areLabelsInit)
            {
                InitLabels();
            }
        }


        protected virtual void Update()
        {
            SetLabels();
        }



        protected virtual void InitLabels()
        {
            CreateLabels(ref valueLabels, preparedValueLabels, labelTemplate, valueAxisLabelParent);
            CreateLabels(ref xAxisLabels, preparedXLabels, xAxisLabelTemplate, xAxisLabelParent);
            CreateLabels(ref yAxisLabels, preparedYLabels, yAxisLabelTemplate, yAxisLabelParent);

            areLabelsInit = true;
        }

        protected virtual void CreateLabels(ref List<T> _targetList, int _labelsToPrepare, GameObject _prefab,
            Transform _parent)
        {
            for (int i = 0; i < _labelsToPrepare; i++)
            {
                var labelGo = Instantiate(_prefab, _parent, false);
                T newLabel = labelGo.GetComponent<T>();
                _targetList.Add(newLabel);
            }
        }


        public virtual void SetLabels()
        {
            // Columns form the outer loop: with 3 columns and 2 rows, cells are visited as (row,
            // column) (0,0), (1,0), (0,1), (1,1), (0,2), (1,2), matching pool indices 0 to 5.
            for (int col = 0; col < CurrentChartData.Columns; col++)
            {
                for (int row = 0; row < CurrentChartData.Rows; row++)
                {
                    SetValue(row, col);
                }
            }

            SetAxisLabels();
        }


        protected virtual void SetValue(int _row, int _column)
        {
            var position = GetLabelPosition(_row, _column);
            // One pool index per cell, in the order SetLabels walks them: column by column, row by row.
            var currentLabel = GetOrCreateLabel(ref valueLabels, _column * CurrentChartData.Rows + _row, labelTemplate, valueAxisLabelParent);
            
            // A null position hides this cell's label but keeps its pool slot, so the labels of
            // later cells do not shift.
            if (position != null)
            {
                // Checked first so SetActive is called only when the label is currently hidden.
                if (!currentLabel.gameObject.activeSelf)
                    currentLabel.gameObject.SetActive(true);
                
                SetValueLabel(currentLabel, position);
            }
            else
            {
                currentLabel.gameObject.SetActive(false);
            }

            //deactivate labels not used by the current chart data
            int dataCount = CurrentChartData.Columns * CurrentChartData.Rows;
            // Labels past the last cell (index Columns times Rows and up) are hidden after each cell.
            if (valueLabels.Count > dataCount)
            {
                // With 6 cells and 8 pooled labels, indices 6 and 7 are hidden.
                for (int i = dataCount; i < valueLabels.Count; i++)
                {
                    valueLabels[i].gameObject.SetActive(false);
                }
            }
        }


        protected virtual void SetAxisLabels()
        {
            SetXAxis();
            SetYAxis();
        }


        protected virtual void SetXAxis()
        {
            var positions = GetAxisXPositions();

            //nothing to set
            if (positions == null)
            {
                // A null array hides all x-axis labels, the same rule SetYAxis applies.
                foreach (var label in xAxisLabels)
                {
                    label.gameObject.SetActive(false);
                }

                return;
            }

            for (int i = 0; i < positions.Length; i++)
            {
                var label = GetOrCreateLabel(ref xAxisLabels, i, xAxisLabelTemplate, xAxisLabelParent);
                label.gameObject.SetActive(true);

                // The hook receives the position index i along with the label and its position.
                SetXAxisLabel(i, label, positions[i]);
            }

            DeactivateUnusedLabels(ref xAxisLabels, positions.Length);
        }


        protected virtual void SetYAxis()
        {
            var positions = GetAxisYPositions();

            //nothing to set
            if (positions == null)
            {
                foreach (var label in yAxisLabels)
                {
                    label.gameObject.SetActive(false);
                }

                return;
            }

            for (int i = 0; i < positions.Length; i++)
            {
                var label = GetOrCreateLabel(ref yAxisLabels, i, yAxisLabelTemplate, yAxisLabelParent);
                label.gameObject.SetActive(true);

                SetYAxisLabel(i, label, positions[i]);
            }

            DeactivateUnusedLabels(ref yAxisLabels, positions.Length);
        }


        /// <summary>
        /// Returns the pooled label at _index, or instantiates one from _prefab and appends it.
        /// Callers in this class ask for indices in increasing order from 0, so the appended label
        /// lands at _index.
        /// </summary>
        protected virtual T GetOrCreateLabel(ref List<T> _sourceList, int _index, GameObject _prefab, Transform _parent)
        {
            T labelComponent;

            if (_sourceList.Count > _index)
            {
                labelComponent = _sourceList[_index];
            }
            else
            {
                GameObject label = Instantiate(_prefab, _parent, false);
                labelComponent = label.GetComponent<T>();

                _sourceList.Add(labelComponent);
            }

            return labelComponent;
        }


        protected virtual void DeactivateUnusedLabels(ref List<T> _sourceList, int _dataCount)
        {
            // Nothing to hide when the pool is no larger than the number of positions.
            if (_sourceList.Count <= _dataCount)
                return;

            for (int i = _dataCount; i < _sourceList.Count; i++)
            {
                _sourceList[i].gameObject.SetActive(false);
            }
        }
    }
}
