using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsViewElementFloat : SyvadexGameSettingsViewElementText<float, SyvadexGameSettingFloat>
    {
        protected override float ConvertStringToValue(string _input)
        {
            // Unparsable input gives 0, which is saved as a real value.
            float.TryParse(_input, out var value);
            
            return value;
        }
    }
}
