using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// Shows the translation of section/line on the TMP text of its object, with {0}, {1}, ...
    /// replaced by the dynamic elements and [[section/line]] cross references resolved. Shown again
    /// on every language change.
    /// </summary>
    public class SyvadexI18nText : MonoBehaviour
    {
        #region Fields
        public string section;
        public string line;

        private readonly List<string> dynamicElements = new List<string>();
        private TMP_Text textComponent;
        private SyvadexI18n registeredI18n;
        private SyvadexSystemLanguageVariable registeredLanguage;
        #endregion

        #region Unity
        private void OnEnable()
        {
            registeredI18n = SyvadexI18n.instance;
            if (registeredI18n != null)
            {
                registeredLanguage = registeredI18n.currentLanguage;
                registeredLanguage.RegisterChanged(Refresh);
                registeredI18n.onTextsChanged.Register(Refresh);
            }
            Refresh();
        }

        private void OnDisable()
        {
            if (registeredLanguage != null) registeredLanguage.UnregisterChanged(Refresh);
            registeredI18n?.onTextsChanged.Unregister(Refresh);
            registeredI18n = null;
            registeredLanguage = null;
        }
        #endregion

        #region Public
        public void SetSectionAndLine(SyvadexI18nReference _reference)
        {
            SetSectionAndLine(_reference?.section, _reference?.line);
        }

        public void SetSectionAndLine(string _section, string _line)
        {
            section = _section;
            line = _line;
            Refresh();
        }

        /// <summary>
        /// Sets the value that replaces {_index} in the translation.
        /// </summary>
        public void SetDynamicElement(int _index, string _value)
        {
            while (dynamicElements.Count <= _index) dynamicElements.Add("");
            dynamicElements[_index] = _value;
            Refresh();
        }

        /// <summary>
        /// Edit mode and a missing translation show the key in brackets (a missing one shows the
        /// dynamic elements alone if there are any); with neither key nor elements the text stays.
        /// </summary>
        public void Refresh()
        {
            if (textComponent == null) textComponent = GetComponent<TMP_Text>();
            if (textComponent == null) return;
            var i18n = SyvadexI18n.instance;
            bool hasKey = !string.IsNullOrEmpty(section) && !string.IsNullOrEmpty(line);
            if (hasKey && i18n != null && i18n.isEditMode)
            {
                textComponent.text = $"[{section}/{line}]";
                return;
            }
            string text = hasKey && i18n != null ? i18n.LoadTranslation(section, line) : null;
            if (text == null && dynamicElements.Count > 0)
                text = string.Join(" ", Enumerable.Range(0, dynamicElements.Count).Select(i => "{" + i + "}"));
            if (text == null)
            {
                if (hasKey) textComponent.text = $"[{section}/{line}]";
                return;
            }
            for (int i = 0; i < dynamicElements.Count; i++) text = text.Replace("{" + i + "}", dynamicElements[i]);
            textComponent.text = i18n != null ? i18n.ResolveCrossReferences(text) : text;
        }
        #endregion
    }
}
