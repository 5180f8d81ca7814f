using System;
using System.IO;
using System.Linq;
using FullSerializer;
using UnityEngine;

namespace Syvadex.GameSettings
{
    /// <summary>
    /// Base for a single settings component per settings type. The first instance to wake becomes
    /// the static instance and later ones only log a warning.
    /// </summary>
    public abstract class SyvadexGameSettingManager<T> : MonoBehaviour where T : SyvadexGameSettingsData
    {
        public static SyvadexGameSettingManager<T> instance;
    
        public string path = "/settings.json";
        public string settingsID = "";
        /// <summary>
        /// The default is a plain build tag. Only a newly created settings object gets it.
        /// </summary>
        public string settingBuildVersion = "20220602";
        public bool dontDestroyOnLoad = true;
        public bool createIfCantLoad = true;

        public T settings;
        protected bool initialized;

        public abstract T CreateNewSettings();

        public T Settings 
        {
            get
            {
                // Reading Settings before Awake runs triggers loading here. Once Initialize has
                // run, it returns at once, so settings left null are not loaded again.
                if (settings == null) Initialize();
                return settings;
            }
            set => settings = value;
        }

        protected void Awake()
        {
            if (dontDestroyOnLoad) DontDestroyOnLoad(this.gameObject);
            // The instance check comes after DontDestroyOnLoad, so duplicates persist across
            // scenes too.
            if (instance == this) return;
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("There are multiple instances of SyvadexGameSettingManager in the Scene.");
            }
            
            // Duplicates still initialize, each loading its own copy from the same file.
            Initialize();
        }
        
        protected virtual void Initialize()
        {
            if (initialized) return;
            Load();
            if (settings == null && createIfCantLoad)
            {
                Settings = CreateNewSettings();
                settings.settingID = settingsID;
                settings.settingBuildVersion = settingBuildVersion;
                // The fresh settings are saved right away, so the next launch finds a local file.
                Save();
            }
            initialized = true;
        }
        
        protected virtual void OnEnable()
        {
            // Any SyvadexGameSetting.Set on any setting saves every enabled manager, not only the
            // one owning that setting.
            SyvadexSettingSaveEvent.OnSave += Save;
        }
        protected virtual void OnDisable()
        {
            SyvadexSettingSaveEvent.OnSave -= Save;
        }
    
        #region Public
        /// <summary>
        /// Returns the current settings
        /// </summary>
        /// <returns>settings</returns>
        public static T GetSettings()
        {
            // Found on first use, so settings can be read before the manager's Awake.
            if (instance == null) instance = FindObjectOfType<SyvadexGameSettingManager<T>>();
            return instance.Settings;
        }

        public virtual void Save()
        {
            // A manager that neither loaded nor created settings has nothing to save.
            if (settings == null) return;
            // The timestamp layout yyyyMMdd_HHmmss is what Load strips and parses; for example
            // 20240102_030405 becomes the number 20240102030405.
            settings.changedDate = DateTime.UtcNow.ToString("yyyyMMdd_HHmmss");
            var json = fsJson.Serialize(Settings, true);

            // Players write to persistentDataPath, since their streamingAssetsPath is read-only;
            // only the editors write into streamingAssetsPath.
            var finalPath = Application.persistentDataPath + path;
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.LinuxEditor:
                    finalPath = Application.streamingAssetsPath + path;
                    break;
            }

            if (!File.Exists(finalPath))
            {
                // Creates an empty file first; the StreamWriter below then overwrites it, since
                // append is false.
                File.Create(finalPath).Close();
            }

            //write JSON to file and save 
            StreamWriter writer = new StreamWriter(finalPath, false);
            writer.Write(json);
            writer.Close();
        }

        public virtual void Load()
        {
            var defaultRuntimePath = Application.streamingAssetsPath + path;
            string localRuntimePath = null;

            if (File.Exists(Application.persistentDataPath + path))
            {
                localRuntimePath = Application.persistentDataPath + path;
            }

            // The copy in streamingAssets counts as the default and the copy in persistentDataPath
            // as the local one.
            T defaultSettings = null;
            if (File.Exists(defaultRuntimePath))
            {
                defaultSettings = Deserialize(defaultRuntimePath);
            }

            T localSettings = null;
            // With no local file, localRuntimePath stays null and File.Exists returns false for
            // null, so this is skipped.
            if (File.Exists(localRuntimePath))
            {
                localSettings = Deserialize(localRuntimePath);
            }

            Debug.Log("default settings Path " + defaultRuntimePath);
            Debug.Log("local settings Path " + localRuntimePath);
            if (defaultSettings != null && localSettings != null) //both versions exist
            {
                //remove the _ character from the saved date strings
                var defaultVersion = defaultSettings.changedDate.Replace("_", string.Empty);
                // An empty or non-numeric changedDate makes Int64.Parse throw, and loading fails.
                var localVersion = localSettings.changedDate.Replace("_", string.Empty);
                //convert them both to long for comparison
                var defaultNumber = Int64.Parse(defaultVersion);
                var localNumber = Int64.Parse(localVersion);

                Debug.Log("settings default version: " + defaultNumber);
                Debug.Log("settings local version: " + localNumber);

                // On equal timestamps the default copy wins; the local copy is used only when it
                // is strictly newer.
                settings = localNumber > defaultNumber ? localSettings : defaultSettings;
            }
            else //only one version exist
            {
                if (defaultSettings != null)
                {
                    Debug.Log("Found only default settings");
                    settings = defaultSettings;
                }
                // If only one file loads, it is used. When none loads, settings keep whatever
                // value they had before.
                if (localSettings != null)
                {
                    Debug.Log("Found only local settings");
                    settings = localSettings;
                }
            }
        }

        private T Deserialize(string _path)
        {
            T settings;
            using (StreamReader stream = new StreamReader(File.Open(_path, FileMode.Open, FileAccess.Read)))
            {
                // Returns whatever FullSerializer produces; a malformed file can end up as null
                // here, which Load treats as a missing copy.
                settings = fsJson.Deserialize<T>(stream.ReadToEnd());
            }
            return settings;
        }
        #endregion
    }
}
