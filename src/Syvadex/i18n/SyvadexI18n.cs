using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using FullSerializer;
using Syvadex.Events;
using UnityEngine;

namespace Syvadex.i18n
{
    /// <summary>
    /// Holds the translation tables (section -> line -> text) per language, read from and written
    /// to StreamingAssets/i18n/&lt;Language&gt;.json, and the current language. One instance lives
    /// across scenes; a later one in another scene removes itself.
    /// </summary>
    public class SyvadexI18n : MonoBehaviour
    {
        #region Fields
        private static SyvadexI18n current;
        private static readonly Regex crossReference = new Regex(@"\[\[([^\[\]/]+)/([^\[\]]+)\]\]");

        public SyvadexSystemLanguageVariable currentLanguage;
        /// <summary>
        /// Used only when no language variable is set in the inspector.
        /// </summary>
        public SystemLanguage defaultLanguage = SystemLanguage.German;
        public string folder = "i18n";

        /// <summary>
        /// Raised when texts must be shown again without a language change: edit mode switched or
        /// a translation saved.
        /// </summary>
        public readonly SyvadexEvent onTextsChanged = new SyvadexEvent();

        private readonly Dictionary<SystemLanguage, Dictionary<string, Dictionary<string, string>>> tables =
            new Dictionary<SystemLanguage, Dictionary<string, Dictionary<string, string>>>();
        private bool initialized;
        #endregion

        #region Instance
        /// <summary>
        /// Found on first use, so texts enabled before this component's Awake still reach it.
        /// </summary>
        public static SyvadexI18n instance
        {
            get
            {
                if (current == null)
                {
                    current = FindObjectOfType<SyvadexI18n>();
                    if (current != null) current.Init();
                }
                return current;
            }
        }

        /// <summary>
        /// In edit mode texts show their section/line keys instead of the translation.
        /// </summary>
        public bool isEditMode { get; private set; }

        private void Awake()
        {
            if (instance != this) Destroy(this);
        }

        private void Init()
        {
            if (initialized) return;
            initialized = true;
            if (currentLanguage == null)
            {
                currentLanguage = ScriptableObject.CreateInstance<SyvadexSystemLanguageVariable>();
                currentLanguage.Value = defaultLanguage;
            }
            DontDestroyOnLoad(gameObject);
        }
        #endregion

        #region Public
        public void SetCurrentLanguage(SystemLanguage _language)
        {
            currentLanguage.Value = _language;
        }

        public void SetEditMode(bool _isEditMode)
        {
            isEditMode = _isEditMode;
            onTextsChanged.Invoke();
        }

        public string LoadTranslation(string _section, string _line)
        {
            return LoadTranslation(currentLanguage.Value, _section, _line);
        }

        /// <summary>
        /// Returns null when the language, section or line is missing.
        /// </summary>
        public string LoadTranslation(SystemLanguage _language, string _section, string _line)
        {
            if (_section == null || _line == null) return null;
            return GetTable(_language).TryGetValue(_section, out var lines) && lines.TryGetValue(_line, out var text) ? text : null;
        }

        /// <summary>
        /// Sets one translation and writes that language's whole table back to its file.
        /// </summary>
        public void SaveToJson(SystemLanguage _language, string _section, string _line, string _text)
        {
            var table = GetTable(_language);
            if (!table.TryGetValue(_section, out var lines)) table[_section] = lines = new Dictionary<string, string>();
            lines[_line] = _text;
            var path = GetPath(_language);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, fsJson.Serialize(table, true));
            onTextsChanged.Invoke();
        }

        /// <summary>
        /// Replaces every [[section/line]] (see SyvadexI18nReference.ToCrossReference) with its
        /// translation in the current language, or with the line when there is none.
        /// </summary>
        public string ResolveCrossReferences(string _text)
        {
            if (string.IsNullOrEmpty(_text) || !_text.Contains("[[")) return _text;
            return crossReference.Replace(_text, m => LoadTranslation(m.Groups[1].Value, m.Groups[2].Value) ?? m.Groups[2].Value);
        }
        #endregion

        #region Tables
        private string GetPath(SystemLanguage _language)
        {
            return Path.Combine(Application.streamingAssetsPath, folder, _language + ".json");
        }

        private Dictionary<string, Dictionary<string, string>> GetTable(SystemLanguage _language)
        {
            if (tables.TryGetValue(_language, out var table)) return table;
            var path = GetPath(_language);
            if (File.Exists(path)) table = fsJson.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
            return tables[_language] = table ?? new Dictionary<string, Dictionary<string, string>>();
        }
        #endregion
    }
}
