/*
 * Base for settings screens. Subclasses call the typed InitElement overloads to instantiate a row
 * prefab under elementParent and bind it to a setting, and call InitSpacer to add plain prefabs
 * between rows. Each overload forwards to the generic InitElement with the matching element,
 * setting and value types, so callers never spell out the three type arguments.
 */
using Syvadex.GameSettings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsView : MonoBehaviour
    {
        public Transform elementParent;

        protected SyvadexGameSettingsViewElementInt InitElement(GameObject _prefab, SyvadexGameSettingInt _setting)
        {
            return InitElement<SyvadexGameSettingsViewElementInt, SyvadexGameSettingInt, int>(_prefab, _setting);
        }

        protected SyvadexGameSettingsViewElementFloat InitElement(GameObject _prefab, SyvadexGameSettingFloat _setting)
        {
            return InitElement<SyvadexGameSettingsViewElementFloat, SyvadexGameSettingFloat, float>(_prefab, _setting);
        }

        protected SyvadexGameSettingsViewElementBool InitElement(GameObject _prefab, SyvadexGameSettingBool _setting)
        {
            return InitElement<SyvadexGameSettingsViewElementBool, SyvadexGameSettingBool, bool>(_prefab, _setting);
        }
        protected SyvadexGameSettingsViewElementString InitElement(GameObject _prefab, SyvadexGameSettingString _setting)
        {
            return InitElement<SyvadexGameSettingsViewElementString, SyvadexGameSettingString, string>(_prefab, _setting);
        }
        
        protected E InitElement<E, S, T>(GameObject _prefab, S _setting)
            where E : SyvadexGameSettingsViewElement<T, S>
            where S : SyvadexGameSetting<T>
        {
            // A prefab without an E component is still instantiated under elementParent; the
            // caller then gets null and Init is not called on anything.
            var uiElement = Instantiate(_prefab, elementParent).GetComponent<E>();
            if (uiElement == null) return null;
            uiElement.Init(_setting);

            return uiElement;
        }

        protected void InitSpacer(GameObject _prefab)
        {
            Instantiate(_prefab, elementParent);
        }
    }
}
