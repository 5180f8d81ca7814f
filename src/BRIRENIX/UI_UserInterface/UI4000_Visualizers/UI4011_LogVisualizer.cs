/*
 * Pads the dataset's first row with zeros up to Bars columns, pushes it into the bar chart and
 * widens the parent RectTransform to fit every column. Bars defaults to 24 times the label
 * manager's DIVISOR.
 */
using UnityEngine;
using CP.ProChart;
using Syvadex.Charts;

namespace BRIRENIX.UI_UserInterface.UI4000_Visualizers
{
    public class UI4011_LogVisualizer : MonoBehaviour
    {
        public float barWidth = 25;
        public int Bars = 24 * UI4012_LogChartLabelManager.DIVISOR;

        public Color BarColor;

        public BarChart barChart;
        public ChartData2D dataSet;

        void OnEnable()
        {
            barChart.SetColor(0, BarColor);
        }

        public void UpdateLabels()
        {
            // Padding only appends columns, so existing values are kept and a dataset longer than
            // Bars is left as it is.
            while (this.dataSet.Columns < this.Bars)
                this.dataSet[0, this.dataSet.Columns] = 0f;
            this.barChart.SetValues(ref this.dataSet);

            // With barWidth 25 and 96 columns the width is 25 * 191 = 4775, one bar-width gap
            // between neighbours.
            this.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(barWidth * (2 * this.dataSet.Columns - 1), this.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
}
