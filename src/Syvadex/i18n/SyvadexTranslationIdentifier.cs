/*
 * A ScriptableObject that names one translation by section and line and caches its text. Changing
 * SelectedLanguage reloads the text for that language. SaveTranslation writes the text back
 * through SyvadexI18n and raises OnChanged. GetCurrentTranslation asks SyvadexI18n for the entry
 * in its current language.
 */
using System;
using TMPro;
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// A Scriptable Object that identifies a translation by its section and line
    /// </summary>
    [CreateAssetMenu(fileName = "SyvadexTranslationIdentifier", menuName = "Syvadex/i18n/SyvadexTranslationIdentifier", order = 0)]
    public class SyvadexTranslationIdentifier : ASyvadexTranslationIdentifier
    {
        #region Props and Fields
        private string developerDescription;

        [SerializeField]
        protected string section;
        [SerializeField]
        protected string line;
        [SerializeField]
        protected string text;
        /// <summary>
        /// Not serialized, so each new instance starts at English whatever was selected before.
        /// </summary>
        protected SystemLanguage selectedLanguage = SystemLanguage.English;

        public SystemLanguage SelectedLanguage
        {
            get => selectedLanguage;
            set
            {
                // Setting the same language skips the reload, so unsaved edits in text are kept.
                if (selectedLanguage == value) return;

                selectedLanguage = value;
                LoadTranslation(selectedLanguage);
            }
        }
        #endregion

        public override (string, string) GetValues()
        {
            return (section, line);
        }
        public override string GetSection()
        {
            return section;
        }
        public override string GetLine()
        {
            return line;
        }

        public void SaveTranslation()
        {
            Debug.Log($"Save To JSON {section}.{line} = {text}");
            // Writes under the selected language, not the current language held by SyvadexI18n, so
            // the two can be different.
            SyvadexI18n.instance.SaveToJson(SelectedLanguage, section, line, text);
            OnChanged();
        }

        public void LoadTranslation(SystemLanguage _Language)
        {
            var result = SyvadexI18n.instance.LoadTranslation(_Language, section, line);
            // A null or empty result keeps the previous text, so a missing entry leaves the text
            // from the last language that had one.
            if (!string.IsNullOrEmpty(result)) text = result;
        }

        public string GetCurrentTranslation()
        {
            var result = SyvadexI18n.instance.LoadTranslation(section, line);
            if (!string.IsNullOrEmpty(result)) text = result;
            // Returns the raw result even when it is empty, so the caller can get an empty string
            // while text still holds older content.
            return result;
        }
    }
}
