/*
 * Pads the dataset's first row with zeros up to Points columns, pushes it into the line chart and
 * widens the parent RectTransform to fit every column. Points defaults to 24 times the label
 * manager's DIVISOR.
 */
using UnityEngine;
using CP.ProChart;
using Syvadex.Charts;

namespace BRIRENIX.UI_UserInterface.UI4000_Visualizers
{
    public class UI4021_ElectricityVisualizer : MonoBehaviour
    {
        public float pointsDistance = 25;
        public int Points = 24 * UI4022_ElectricityChartLabelManager.DIVISOR;

        public Color LineColor;

        public LineChart lineChart;
        public ChartData2D dataSet;

        void OnEnable()
        {
            lineChart.SetColor(0, LineColor);
            
        }

        public void UpdateLabels()
        {
            // Padding only appends, so existing values are kept and longer datasets are left
            // untouched.
            while (this.dataSet.Columns < this.Points)
                this.dataSet[0, this.dataSet.Columns] = 0f;
            this.lineChart.SetValues(ref this.dataSet);

            // With pointsDistance 25 and 96 points the width is 25 * (2 * 96 - 1) = 4775.
            this.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(pointsDistance * (2 * this.dataSet.Columns - 1), this.transform.parent.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
}
