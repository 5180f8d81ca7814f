/*
 * Shows a meter tile's start value as text on enable, optionally stripping commas and periods.
 * Subclasses write the result to a world-space TextMeshPro or a UI TextMeshProUGUI.
 */
using TMPro;
using UnityEngine;

namespace BRIRENIX
{
    public class ME3040_ShowStartMeterValue : MonoBehaviour
    {
        public T1021_MeterTile MeterToFill;
        public bool removeSeparator = true;
        public bool showUnit;

        private void OnEnable()
        {
            // ToString follows the current culture, which is why both separators are stripped:
            // 1234.5 becomes 12345.
            var valAsString = MeterToFill.StartValue.ToString();
            if (removeSeparator)
            {
                valAsString = valAsString.Replace(",", string.Empty);
                valAsString = valAsString.Replace(".", string.Empty);
            }

            SetText(valAsString);
        }

        /// <summary>
        /// The base version does nothing, so only a subclass displays the value.
        /// </summary>
        protected virtual void SetText(string _text){}
    }

    public class ME3041_ShowStartMeterValueTMP : ME3040_ShowStartMeterValue
    {
        public TextMeshPro tmp_text;

        protected override void SetText(string _text)
        {
            tmp_text.text = _text;
        }
    }
    
    public class ME3042_ShowStartMeterValueUGUI : ME3040_ShowStartMeterValue
    {
        public TextMeshProUGUI tmp_text;

        protected override void SetText(string _text)
        {
            tmp_text.text = _text;
        }
    }

}
