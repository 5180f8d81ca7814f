/*
 * Base type for settings data; the manager fills these fields, stamping changedDate on every Save
 * and comparing it in Load.
 */
using UnityEngine;

namespace Syvadex.GameSettings
{
    public class SyvadexGameSettingsData
    {
        public string settingID = "";
        public string settingBuildVersion = "";
        public string changedDate = "";
    }
}
