/*
 * Toggle row for a bool setting: each toggle change calls Set, which also triggers a save, and
 * LoadValue copies the stored value into the toggle.
 */
using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsViewElementBool : SyvadexGameSettingsViewElement<bool, SyvadexGameSettingBool>
    {
        public Toggle tgl_input;

        protected override void OnEnable()
        {
            tgl_input.onValueChanged.AddListener(OnValueChanged);
            base.OnEnable();
        }
        protected override void OnDisable()
        {
            // Removing the listener on disable stops a hidden row from writing the setting.
            tgl_input.onValueChanged.RemoveListener(OnValueChanged);
        }

        protected void OnValueChanged(bool _newValue)
        {
            setting.Set(_newValue);
        }

        public override void LoadValue()
        {
            tgl_input.isOn = setting.Get();
        }
    }
}
