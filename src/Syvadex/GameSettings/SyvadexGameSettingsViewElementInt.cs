using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsViewElementInt : SyvadexGameSettingsViewElementText<int, SyvadexGameSettingInt>
    {
        protected override int ConvertStringToValue(string _input)
        {
            // Unparsable or out-of-range input gives 0, which is saved as a real value.
            int.TryParse(_input, out var value);

            return value;
        }
    }
}
