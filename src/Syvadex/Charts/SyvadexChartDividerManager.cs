/*
 * Keeps a pool of divider objects lined up with the chart's y-axis positions, which a subclass
 * supplies through GetAxisYPositions. On first enable it instantiates preparedYDividers copies of
 * the template under yAxisDividerParent. Each Update then moves one divider per axis position,
 * creates more when the pool is too small and hides the rest. With no template assigned, Awake
 * sets hideYAxis and no dividers are created or moved.
 */
using System.Collections.Generic;
using UnityEngine;
using CP.ProChart;

namespace Syvadex.Charts
{
    public abstract class SyvadexChartDividerManager : MonoBehaviour
    {
        /// <summary>
        /// Pool in creation order, where index i serves the i-th axis position; entries are only
        /// added and hidden, never removed.
        /// </summary>
        protected List<RectTransform> yAxisDividers = new List<RectTransform>();

        //setup
        public GameObject yAxisDividersTemplate;

        public RectTransform yAxisDividerParent;

        /// <summary>
        /// Number of dividers built up front; when there are more positions than this, SetYAxis
        /// creates the extra dividers on demand.
        /// </summary>
        public int preparedYDividers;
        

        protected bool areDividersInit;

        protected bool hideYAxis;


        protected abstract LabelPosition[] GetAxisYPositions();

        void Awake()
        {
            // Decided once in Awake, so assigning a template afterwards does not turn the dividers
            // on.
            hideYAxis = yAxisDividersTemplate == null;
        }
        
        
        protected virtual void OnEnable()
        {
            // Guarded so disabling and re-enabling the object does not instantiate a second batch.
            if (!areDividersInit)
            {
                InitDividers();
            }
        }

        protected virtual void Update()
        {
            SetYAxis();
        }


        protected virtual void InitDividers()
        {

            if (!hideYAxis)
            {
                CreateDivider(ref yAxisDividers, preparedYDividers, yAxisDividersTemplate, yAxisDividerParent);
            }

            areDividersInit = true;
        }

        protected virtual void CreateDivider(ref List<RectTransform> _targetList, int _linesToPrepare,
            GameObject _prefab, RectTransform _parent)
        {
            for (int i = 0; i < _linesToPrepare; i++)
            {
                var newDivider = Instantiate(_prefab, _parent, false);
                _targetList.Add(newDivider.GetComponent<RectTransform>());
            }
        }

        
        protected virtual void SetYAxis()
        {
            if (hideYAxis)
                return;
            
            var positions = GetAxisYPositions();

            //nothing to set
            if (positions == null)
            {
                foreach (var divider in yAxisDividers)
                {
                    divider.gameObject.SetActive(false);
                }
                return;
            }


            for (int i = 0; i < positions.Length; i++)
            {
                var divider = GetOrCreateDivider(ref yAxisDividers, i, yAxisDividersTemplate, yAxisDividerParent);
                divider.gameObject.SetActive(true);

                // Only y follows the chart; x stays whatever the template or layout set.
                divider.anchoredPosition =
                    new Vector2(divider.anchoredPosition.x, positions[i].position.y);
            }

            DeactivateUnusedDividers(ref yAxisDividers, positions.Length);
        }

        
        protected virtual RectTransform GetOrCreateDivider(ref List<RectTransform> _sourceList, int _index,
            GameObject _prefab, Transform _parent)
        {
            RectTransform divider;

            if (_sourceList.Count > _index)
            {
                divider = _sourceList[_index];
            }
            else
            {
                GameObject newDivider = Instantiate(_prefab, _parent, false);
                divider = newDivider.GetComponent<RectTransform>();

                _sourceList.Add(divider);
            }

            return divider;
        }

        
        protected virtual void DeactivateUnusedDividers(ref List<RectTransform> _sourceList, int _dataCount)
        {
            if (_sourceList.Count <= _dataCount)
                return;

            for (int i = _dataCount; i < _sourceList.Count; i++)
            {
                _sourceList[i].gameObject.SetActive(false);
            }
        }
    }
}
