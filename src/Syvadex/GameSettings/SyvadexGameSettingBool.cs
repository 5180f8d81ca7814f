/*
 * The bool setting type, shown by the toggle view element.
 */
using UnityEngine;

namespace Syvadex.GameSettings
{
    [System.Serializable]
    public class SyvadexGameSettingBool : SyvadexGameSetting<bool>
    {
        public SyvadexGameSettingBool(bool _value, string _label) : base(_value, _label) { }
    }
}
