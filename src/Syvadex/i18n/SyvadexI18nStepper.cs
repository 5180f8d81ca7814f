using System;
using UnityEngine;
using UnityEngine.UI;

namespace Syvadex.i18n
{
    /// <summary>
    /// A number between minNumber and maxNumber changed by plus and minus buttons; the number goes
    /// into dynamic element 0 of a translated text (e.g. "{0} kW").
    /// </summary>
    public class SyvadexI18nStepper : MonoBehaviour
    {
        public int number;
        public int minNumber;
        public int maxNumber = 10;
        public int step = 1;
        public Button btn_Increase;
        public Button btn_Decrease;
        public SyvadexI18nText i18n_Number;

        public event Action<int> onNumberChanged;

        private void OnEnable()
        {
            if (btn_Increase != null) btn_Increase.onClick.AddListener(Increase);
            if (btn_Decrease != null) btn_Decrease.onClick.AddListener(Decrease);
            UpdateView();
        }

        private void OnDisable()
        {
            if (btn_Increase != null) btn_Increase.onClick.RemoveListener(Increase);
            if (btn_Decrease != null) btn_Decrease.onClick.RemoveListener(Decrease);
        }

        public void Increase() => SetValue(number + step);
        public void Decrease() => SetValue(number - step);

        /// <summary>
        /// Clamps the value; a change is shown and raises onNumberChanged.
        /// </summary>
        public void SetValue(int _value)
        {
            _value = Mathf.Clamp(_value, minNumber, maxNumber);
            if (_value == number) return;
            number = _value;
            UpdateView();
            onNumberChanged?.Invoke(number);
        }

        private void UpdateView()
        {
            if (i18n_Number != null) i18n_Number.SetDynamicElement(0, number.ToString());
            if (btn_Increase != null) btn_Increase.interactable = number < maxNumber;
            if (btn_Decrease != null) btn_Decrease.interactable = number > minNumber;
        }
    }
}
