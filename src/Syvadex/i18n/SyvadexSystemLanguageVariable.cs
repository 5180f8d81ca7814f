/*
 * A ScriptableObject holding one SystemLanguage value, with change callbacks. OnEnable resets the
 * value to startValue. SetValue stores a new value, then invokes the parameterless callbacks and
 * after them the callbacks that take the language; setting the current value again invokes
 * neither. Listeners subscribe through the RegisterChanged and UnregisterChanged overloads, which
 * go through the virtual OnChanged and OnValueChanged properties. GetAsCultureInfo maps the
 * current value to a specific .NET culture.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// A Generic Scriptable Object that represents a variable that can be changed with an action
    /// </summary>
    [CreateAssetMenu(fileName = "languageVariable_", menuName = "Syvadex/i18n/languageVariable", order = 0)]
    public class SyvadexSystemLanguageVariable : ScriptableObject
    {
        #region Props and Fields
        private string developerDescription;

        /// <summary>
        /// The current language. It is serialized, but it always equals startValue right after
        /// OnEnable.
        /// </summary>
        [SerializeField]
        protected SystemLanguage value;
        /// <summary>
        /// The language the asset returns to each time it is enabled.
        /// </summary>
        [SerializeField]
        protected SystemLanguage startValue;

        [SerializeField]
        private string comment;

        // actions
        protected Action<SystemLanguage> onValueChanged = (a) => { };
        /// <summary>
        /// Both delegates start as empty lambdas, so SetValue can invoke them while nothing is
        /// subscribed.
        /// </summary>
        protected Action onChanged = () => { };

        #endregion

        /// <summary>
        /// Going through SetValue fires callbacks only if the stored value differed. For example,
        /// value French with startValue English sets English and notifies with English; with both
        /// English, nothing fires.
        /// </summary>
        private void OnEnable()
        {
            SetValue(startValue);
        }

        #region Public

        /// <summary>
        /// Routed through the virtual GetValue and SetValue, so subclass overrides also apply to
        /// code that uses Value.
        /// </summary>
        public SystemLanguage Value { get => GetValue(); set => SetValue(value); }

        public SystemLanguage StartValue => startValue;

        /// <summary>
        /// Get the value
        /// </summary>
        /// <returns>the value</returns>
        public virtual SystemLanguage GetValue()
        {
            return value;
        }

        /// <summary>
        /// Set the value
        /// </summary>
        /// <param name="_value">Incoming language</param>
        public virtual void SetValue(SystemLanguage _value)
        {
            // copy to field if it's a new value
            if (value.Equals(_value)) return;
            value = _value;

            // OnChanged runs before OnValueChanged, and both run after the field is updated, so a
            // listener reading Value already sees the new language.
            OnChanged();
            OnValueChanged(value);
        }


        /// <summary>
        /// Listener for the changed event
        /// </summary>
        protected virtual Action<SystemLanguage> OnValueChanged {
            // A subclass overriding these properties changes which delegate RegisterChanged adds
            // to and which one SetValue invokes.
            get => onValueChanged;
            set => onValueChanged = value;
        }
        /// <summary>
        /// Listener for the changed event
        /// </summary>
        protected virtual Action OnChanged
        {
            get => onChanged;
            set => onChanged = value;
        }

        /// <summary>
        /// Subscribe to the OnChanged Event
        /// </summary>
        /// <param name="_callback">Callback that gets invoked if the value changed</param>
        public virtual void RegisterChanged(Action<SystemLanguage> _callback)
        {
            // The += reads the delegate through the getter, combines it with the callback, and
            // writes it back through the setter; registering the same callback twice makes it run
            // twice per change.
            OnValueChanged += _callback;
        }

        /// <summary>
        /// Unsubscribe from the OnChanged Event
        /// </summary>
        /// <param name="_callback">Callback that has been registered before</param>
        public virtual void UnregisterChanged(Action<SystemLanguage> _callback)
        {
            // Removing a callback that was never added leaves the delegate unchanged; removing one
            // added twice drops only its last copy.
            if (OnValueChanged != null)
            {
                OnValueChanged -= _callback;
            }
        }

        /// <summary>
        /// Subscribe to the OnChanged Event
        /// </summary>
        /// <param name="_callback">Callback that gets invoked if the value changed</param>
        public virtual void RegisterChanged(Action _callback)
        {
            // Overload for listeners that only need to know a change happened, not which language
            // it is.
            OnChanged += _callback;
        }

        /// <summary>
        /// Unsubscribe from the OnChanged Event
        /// </summary>
        /// <param name="_callback">Callback that has been registered before</param>
        public virtual void UnregisterChanged(Action _callback)
        {
            if (OnChanged != null)
            {
                OnChanged -= _callback;
            }
        }

        /// <summary>
        /// Sets the event fields to new empty events
        /// </summary>
        public virtual void ResetEvents()
        {
            // Replaces both delegates, so every callback registered so far stops being called
            // until it registers again.
            OnChanged = () => { };
            OnValueChanged = (a) => { };
        }
        
        public virtual CultureInfo GetAsCultureInfo()
        {
            // Uses the virtual GetValue, so the culture follows any subclass override of the
            // value.
            switch (GetValue())
            {
                // Each listed language maps to one specific culture; for example, German gives
                // de-DE, so numbers and dates format the German way.
                case SystemLanguage.Afrikaans:
                    return CultureInfo.CreateSpecificCulture("af-ZA");
                case SystemLanguage.Arabic:
                    return CultureInfo.CreateSpecificCulture("ar-SA");
                case SystemLanguage.Basque:
                    return CultureInfo.CreateSpecificCulture("eu-ES");
                case SystemLanguage.Belarusian:
                    return CultureInfo.CreateSpecificCulture("be-BY");
                case SystemLanguage.Bulgarian:
                    return CultureInfo.CreateSpecificCulture("bg-BG");
                case SystemLanguage.Catalan:
                    return CultureInfo.CreateSpecificCulture("ca-ES");
                // Chinese and ChineseSimplified both map to zh-CN.
                case SystemLanguage.Chinese:
                    return CultureInfo.CreateSpecificCulture("zh-CN");
                case SystemLanguage.Czech:
                    return CultureInfo.CreateSpecificCulture("cs-CZ");
                case SystemLanguage.Danish:
                    return CultureInfo.CreateSpecificCulture("da-DK");
                case SystemLanguage.Dutch:
                    return CultureInfo.CreateSpecificCulture("nl-NL");
                // English maps to the US culture, en-US.
                case SystemLanguage.English:
                    return CultureInfo.CreateSpecificCulture("en-US");
                case SystemLanguage.Estonian:
                    return CultureInfo.CreateSpecificCulture("et-EE");
                case SystemLanguage.Faroese:
                    return CultureInfo.CreateSpecificCulture("fo-FO");
                case SystemLanguage.Finnish:
                    return CultureInfo.CreateSpecificCulture("fi-FI");
                case SystemLanguage.French:
                    return CultureInfo.CreateSpecificCulture("fr-FR");
                case SystemLanguage.German:
                    return CultureInfo.CreateSpecificCulture("de-DE");
                case SystemLanguage.Greek:
                    return CultureInfo.CreateSpecificCulture("el-GR");
                case SystemLanguage.Hebrew:
                    return CultureInfo.CreateSpecificCulture("he-IL");
                case SystemLanguage.Hungarian:
                    return CultureInfo.CreateSpecificCulture("hu-HU");
                case SystemLanguage.Icelandic:
                    return CultureInfo.CreateSpecificCulture("is-IS");
                case SystemLanguage.Indonesian:
                    return CultureInfo.CreateSpecificCulture("id-ID");
                case SystemLanguage.Italian:
                    return CultureInfo.CreateSpecificCulture("it-IT");
                case SystemLanguage.Japanese:
                    return CultureInfo.CreateSpecificCulture("ja-JP");
                case SystemLanguage.Korean:
                    return CultureInfo.CreateSpecificCulture("ko-KR");
                case SystemLanguage.Latvian:
                    return CultureInfo.CreateSpecificCulture("lv-LV");
                case SystemLanguage.Lithuanian:
                    return CultureInfo.CreateSpecificCulture("lt-LT");
                // Norwegian maps to the Nynorsk culture, nn-NO.
                case SystemLanguage.Norwegian:
                    return CultureInfo.CreateSpecificCulture("nn-NO");
                case SystemLanguage.Polish:
                    return CultureInfo.CreateSpecificCulture("pl-PL");
                // Portuguese maps to the European culture, pt-PT, not pt-BR.
                case SystemLanguage.Portuguese:
                    return CultureInfo.CreateSpecificCulture("pt-PT");
                case SystemLanguage.Romanian:
                    return CultureInfo.CreateSpecificCulture("ro-RO");
                case SystemLanguage.Russian:
                    return CultureInfo.CreateSpecificCulture("ru-RU");
                // SerboCroatian maps to the Croatian culture, hr-HR.
                case SystemLanguage.SerboCroatian:
                    return CultureInfo.CreateSpecificCulture("hr-HR");
                case SystemLanguage.Slovak:
                    return CultureInfo.CreateSpecificCulture("sk-SK");
                case SystemLanguage.Slovenian:
                    return CultureInfo.CreateSpecificCulture("sl-SI");
                case SystemLanguage.Spanish:
                    return CultureInfo.CreateSpecificCulture("es-ES");
                case SystemLanguage.Swedish:
                    return CultureInfo.CreateSpecificCulture("sv-SE");
                case SystemLanguage.Thai:
                    return CultureInfo.CreateSpecificCulture("th-TH");
                case SystemLanguage.Turkish:
                    return CultureInfo.CreateSpecificCulture("tr-TR");
                case SystemLanguage.Ukrainian:
                    return CultureInfo.CreateSpecificCulture("uk-UA");
                case SystemLanguage.Vietnamese:
                    return CultureInfo.CreateSpecificCulture("vi-VN");
                case SystemLanguage.ChineseSimplified:
                    return CultureInfo.CreateSpecificCulture("zh-CN");
                case SystemLanguage.ChineseTraditional:
                    return CultureInfo.CreateSpecificCulture("zh-TW");
                // Unknown, and any language without a case here, falls back to InvariantCulture.
                case SystemLanguage.Unknown:
                    return CultureInfo.InvariantCulture;
                default:
                    return CultureInfo.InvariantCulture;
            }
        }
        #endregion
    }
}
