/*
 * The string setting type, edited as text by the string view element.
 */
using UnityEngine;

namespace Syvadex.GameSettings
{
    [System.Serializable]
    public class SyvadexGameSettingString : SyvadexGameSetting<string>
    {
        public SyvadexGameSettingString(string _value, string _label) : base(_value, _label) { }
    }
}
