/*
 * Int text row: ConvertStringToValue reads the input with int.TryParse, so "12" gives 12, while
 * "1.5" or empty text keeps the stored value.
 */
using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsViewElementInt : SyvadexGameSettingsViewElementText<int, SyvadexGameSettingInt>
    {
        protected override int ConvertStringToValue(string _input)
        {
            // Unparsable input keeps the stored value.
            if (!int.TryParse(_input, out var value)) value = setting.Get();

            return value;
        }
    }
}
