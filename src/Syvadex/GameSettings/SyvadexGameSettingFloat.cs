/*
 * The float setting type, edited as text by the float view element.
 */
using UnityEngine;

namespace Syvadex.GameSettings
{
    [System.Serializable]
    public class SyvadexGameSettingFloat : SyvadexGameSetting<float>
    {
        public SyvadexGameSettingFloat(float _value, string _label) : base(_value, _label) { }
    }
}
