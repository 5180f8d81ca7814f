/*
 * The int setting type, edited as text by the int view element.
 */
using UnityEngine;

namespace Syvadex.GameSettings
{
    [System.Serializable]
    public class SyvadexGameSettingInt : SyvadexGameSetting<int>
    {
        public SyvadexGameSettingInt(int _value, string _label) : base(_value, _label) { }
    }
}
