/*
 * Bar-chart version of the generic label manager: value and axis label positions come from the
 * BarChart that a subclass returns from barChart, with labelOffset passed for value labels. The
 * property defaults to null, so a subclass has to override it before any lookup runs.
 */
using CP.ProChart;
using UnityEngine;

namespace Syvadex.Charts
{
    public abstract class SyvadexBarChartLabelManager<T> : SyvadexChartLabelManager<T> where T : MonoBehaviour
    {
        protected virtual BarChart barChart => null;


        protected override LabelPosition GetLabelPosition(int _row, int _column)
        {
            return barChart.GetLabelPosition(_row, _column, labelOffset);
        }


        protected override LabelPosition[] GetAxisXPositions()
        {
            return barChart.GetAxisXPositions();
        }


        protected override LabelPosition[] GetAxisYPositions()
        {
            return barChart.GetAxisYPositions();
        }
    }
}
