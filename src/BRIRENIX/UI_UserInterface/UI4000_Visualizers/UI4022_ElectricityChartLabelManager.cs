/*
 * Labels the electricity visualizer's line chart by pointing the base label manager at that
 * visualizer's chart and dataset. It then formats value, X and Y labels as TextMeshPro text.
 * Values show at most two decimals in the current language's culture, and X labels appear only on
 * every DIVISOR-th point.
 */
using UnityEngine;
using CP.ProChart;
using Syvadex.Charts;
using TMPro;

namespace BRIRENIX.UI_UserInterface.UI4000_Visualizers
{
    public class UI4022_ElectricityChartLabelManager : SyvadexLineChartLabelManager<TextMeshProUGUI>
    {
        /// <summary>
        /// Points per hour label; UI4021_ElectricityVisualizer reads it for its default point
        /// count, so changing it changes both.
        /// </summary>
        public static int DIVISOR = 4;

        public UI4021_ElectricityVisualizer ElectricityVisualizer;

        protected override LineChart lineChart
        {
            get
            {
                return ElectricityVisualizer.lineChart;
            }
        }
        protected override ChartData2D CurrentChartData
        {
            get
            {
                return ElectricityVisualizer.dataSet;
            }
        }


        protected override void SetValue(int _row, int _column)
        {
        }
        protected override void SetValueLabel(TextMeshProUGUI _label, LabelPosition _position)
        {
            var currentCultureInfo = Syvadex.i18n.SyvadexI18n.instance.currentLanguage.GetAsCultureInfo();
            {
                if (_label.text != _position.value.ToString("0.##"))
                    _label.text = _position.value.ToString("0.##", currentCultureInfo);
            }
            // The position is reassigned only when it has moved.
            if(_label.rectTransform.anchoredPosition != _position.position)
                _label.rectTransform.anchoredPosition = _position.position;
        }
        protected override void SetXAxisLabel(int _labelNumber, TextMeshProUGUI _label, LabelPosition _position)
        {
            //hours of the day
            int number = _labelNumber;
            // With DIVISOR 4, label 12 shows "3:00" and labels 13 to 15 are hidden; this method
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
