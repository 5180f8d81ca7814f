/*
 * Labels the log visualizer's bar chart by pointing the base label manager at that visualizer's
 * chart and dataset. It then formats value, X and Y labels as TextMeshPro text. Values show at
 * most two decimals in the current language's culture, and X labels appear only on every
 * DIVISOR-th column.
 */
using UnityEngine;
using CP.ProChart;
using Syvadex.Charts;
using TMPro;

namespace BRIRENIX.UI_UserInterface.UI4000_Visualizers
{
    public class UI4012_LogChartLabelManager : SyvadexBarChartLabelManager<TextMeshProUGUI>
    {
        /// <summary>
        /// Columns per hour label; UI4011_LogVisualizer reads it for its default bar count, so
        /// changing it changes both.
        /// </summary>
        public static int DIVISOR = 4;

        public UI4011_LogVisualizer LogVisualizer;

        protected override BarChart barChart
        {
            get
            {
                return LogVisualizer.barChart;
            }
        }
        protected override ChartData2D CurrentChartData
        {
            get
            {
                return LogVisualizer.dataSet;
            }
        }


        protected override void SetValue(int _row, int _column)
        {
        }
        protected override void SetValueLabel(TextMeshProUGUI _label, LabelPosition _position)
        {
            var currentCultureInfo = Syvadex.i18n.SyvadexI18n.instance.currentLanguage.GetAsCultureInfo();
            {
                // Text and position are written only when they differ from the current ones.
                if (_label.text != _position.value.ToString("0.##", currentCultureInfo))
                    _label.text = _position.value.ToString("0.##", currentCultureInfo);
            }
            if (_label.rectTransform.anchoredPosition != _position.position)
                _label.rectTransform.anchoredPosition = _position.position;

        }
        protected override void SetXAxisLabel(int _labelNumber, TextMeshProUGUI _label, LabelPosition _position)
        {
            //hours of the day
            int number = _labelNumber;
            // With DIVISOR 4, label 8 shows "2:00" and labels 9 to 11 are hidden; this method
            // never sets a hidden label active again.
            if (number % DIVISOR == 0)
            {
                _label.text = (number / DIVISOR).ToString() + ":00";

                _label.rectTransform.anchoredPosition = _position.position;
            }
            else
            {
                _label.gameObject.SetActive(false);
            }
        }
        protected override void SetYAxisLabel(int _labelNumber, TextMeshProUGUI _label, LabelPosition _position)
        {
            var currentCultureInfo = Syvadex.i18n.SyvadexI18n.instance.currentLanguage.GetAsCultureInfo();

            _label.text = _position.value.ToString("0.##", currentCultureInfo);

            // Only Y follows the chart; X keeps the label's own offset.
            _label.rectTransform.anchoredPosition = new Vector2(_label.rectTransform.anchoredPosition.x, _position.position.y);
        }

    }
}
