using System;

namespace Syvadex.i18n
{
    /// <summary>
    /// A translation key (section and line) set in the inspector.
    /// </summary>
    [Serializable]
    public class SyvadexI18nReference
    {
        public string section;
        public string line;

        public bool IsSet()
        {
            return !string.IsNullOrEmpty(section) && !string.IsNullOrEmpty(line);
        }

        /// <summary>
        /// A placeholder, [[section/line]], that SyvadexI18nText replaces with the translation;
        /// empty when the key is not set.
        /// </summary>
        public string ToCrossReference()
        {
            return IsSet() ? $"[[{section}/{line}]]" : "";
        }
    }
}
