/*
 * Feeds the base divider manager the y-axis positions of the assigned LineChart on every request.
 */
using UnityEngine;
using CP.ProChart;

namespace Syvadex.Charts
{
    public class SyvadexLineChartDividerManager : SyvadexChartDividerManager
    {
        public LineChart lineChart;

        protected override LabelPosition[] GetAxisYPositions()
        {
            return lineChart.GetAxisYPositions();
        }
    }
}
