/*
 * Builds the settings screen once, at Start, by walking the public fields of the loaded settings
 * and passing each bool, int or float setting to InitElement with the matching row prefab. The
 * returned row is renamed after its field so it can be found by name. A field of another type, or
 * one holding null, falls to the discard arm and gets no row.
 */
using System.Reflection;
using Syvadex.GameSettings;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// The settings screen: one row per setting of G3021_Settings, in declaration order, each row
    /// named after its setting.
    /// </summary>
    public class G3030_SettingsView : SyvadexGameSettingsView
    {
        public GameObject boolRowPrefab;
        public GameObject intRowPrefab;
        public GameObject floatRowPrefab;

        #region MonoBehaviour
        private void Start()
        {
            G3021_Settings settings = G3020_SettingsManager.GetSettings();
            foreach (FieldInfo field in typeof(G3021_Settings).GetFields())
            {
                MonoBehaviour row = field.GetValue(settings) switch
                {
                    SyvadexGameSettingBool setting => InitElement(boolRowPrefab, setting),
                    SyvadexGameSettingInt setting => InitElement(intRowPrefab, setting),
                    SyvadexGameSettingFloat setting => InitElement(floatRowPrefab, setting),
                    _ => null
                };
                if (row != null) row.name = field.Name;
            }
        }
        #endregion
    }
}
