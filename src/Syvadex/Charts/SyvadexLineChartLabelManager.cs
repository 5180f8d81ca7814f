/*
 * Line-chart version of the generic label manager: value and axis positions come from the
 * LineChart returned by lineChart, and no label offset is passed. The property defaults to null,
 * so a subclass must override it.
 */
using CP.ProChart;
using UnityEngine;

namespace Syvadex.Charts
{
    public abstract class SyvadexLineChartLabelManager<T> : SyvadexChartLabelManager<T>  where T : MonoBehaviour
    {
        protected virtual LineChart lineChart => null;

        
        protected override LabelPosition GetLabelPosition(int _row, int _column)
        {
            return lineChart.GetLabelPosition(_row, _column);
        }


        protected override LabelPosition[] GetAxisXPositions()
        {
            return lineChart.GetAxisXPositions();
        }


        protected override LabelPosition[] GetAxisYPositions()
        {
            return lineChart.GetAxisYPositions();
        }
    }
}
