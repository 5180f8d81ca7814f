using System.Globalization;

namespace Syvadex.i18n
{
    public static class SyvadexI18nExtensions
    {
        /// <summary>
        /// Formats the number in the culture of the current language, e.g. 1.5 as "1,5" in German.
        /// </summary>
        public static string ToCultureSpecificString(this float _value, string _format)
        {
            return _value.ToString(_format, CurrentCulture());
        }

        public static string ToCultureSpecificString(this double _value, string _format)
        {
            return _value.ToString(_format, CurrentCulture());
        }

        private static CultureInfo CurrentCulture()
        {
            var i18n = SyvadexI18n.instance;
            return i18n != null ? i18n.currentLanguage.GetAsCultureInfo() : CultureInfo.InvariantCulture;
        }
    }
}
