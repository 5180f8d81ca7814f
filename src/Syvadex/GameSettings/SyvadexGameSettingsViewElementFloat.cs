/*
 * Float text row: ConvertStringToValue reads the input with float.TryParse and falls back to the
 * stored value.
 */
using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsViewElementFloat : SyvadexGameSettingsViewElementText<float, SyvadexGameSettingFloat>
    {
        protected override float ConvertStringToValue(string _input)
        {
            // Unparsable input keeps the stored value.
            if (!float.TryParse(_input, out var value)) value = setting.Get();
            
            // For example, "2.5" gives 2.5, while "abc" returns the current setting.
            return value;
        }
    }
}
