/*
 * Supplies the base divider manager with y-axis positions read from the assigned BarChart each
 * time it asks.
 */
using UnityEngine;
using CP.ProChart;

namespace Syvadex.Charts
{
    public class SyvadexBarChartDividerManager : SyvadexChartDividerManager
    {
        public BarChart barChart;

        protected override LabelPosition[] GetAxisYPositions()
        {
            return barChart.GetAxisYPositions();
        }
    }
}
