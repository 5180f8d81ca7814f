/*
 * Drives a meter popup element: it shows or hides its own GameObject, sets the label from a
 * localized section and line, and places a value string into the localized value text.
 */
using DG.Tweening;
using Syvadex.i18n;
using TMPro;
using UnityEngine;

namespace BRIRENIX
{
    public class P1013_SMGWPopUpMeterInfo : MonoBehaviour
    {
        public TextMeshProUGUI txt_meterValue;


        public SyvadexI18nText i18n_meterValue;
        public SyvadexI18nText i18n_MeterLabel;

        public void SetActive(bool _isActive)
        {
            gameObject.SetActive(_isActive);
        }

        public void SetHeader(string _section, string _line)
        {
            i18n_MeterLabel.SetSectionAndLine(_section, _line);
        }

        public void SetValues(string _value)
        {
            // The value fills dynamic slot 0 of the localized value text.
            i18n_meterValue.SetDynamicElement(0, _value);
        }
    }
}
