/*
 * Binds a TextMeshPro input field to a setting. LoadValue writes the setting's current value into
 * the field as text, and every text change is converted back by the subclass's
 * ConvertStringToValue and stored with Set.
 */
using TMPro;
using UnityEngine;

namespace Syvadex.GameSettings
{
    public abstract class SyvadexGameSettingsViewElementText<T, S> : SyvadexGameSettingsViewElement<T, S> where S : SyvadexGameSetting<T>
    {
        public TMP_InputField inp_InputField;
        
        
        protected abstract T ConvertStringToValue(string _input);
        
        
        
        protected override void OnEnable()
        {
            inp_InputField.onValueChanged.AddListener(OnValueChanged);
            base.OnEnable();
        }
        
        
        protected override void OnDisable()
        {
            inp_InputField.onValueChanged.RemoveListener(OnValueChanged);
        }
        
        
        
        public override void LoadValue()
        {
            inp_InputField.text = setting.Get().ToString();
        }
        
        
        protected void OnValueChanged(string _newValue)
        {
            // Runs on every change, including partial input while typing, so ConvertStringToValue
            // receives each intermediate string.
            setting.Set(ConvertStringToValue(_newValue));
        }
    }
}
