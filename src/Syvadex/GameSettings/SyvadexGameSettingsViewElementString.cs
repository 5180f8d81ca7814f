/*
 * String text row: the input is stored unchanged, so empty text becomes an empty setting.
 */
using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsViewElementString : SyvadexGameSettingsViewElementText<string, SyvadexGameSettingString>
    {
        protected override string ConvertStringToValue(string _input)
        {
            return _input;
        }
    }
}
