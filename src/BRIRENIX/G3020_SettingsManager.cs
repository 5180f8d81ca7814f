/*
 * Supplies the default values for a fresh settings file and announces every save through
 * OnSettingsChanged. CreateNewSettings fills each setting field of G3021_Settings with its default
 * and the label shown on the settings screen. Save hands the write to the base manager before
 * raising the event, so listeners only run once the base save has returned.
 */
using Syvadex.GameSettings;

namespace BRIRENIX
{
    /// <summary>
    /// The game's settings component: loads or creates settings.json and tells the game when a
    /// setting was saved.
    /// </summary>
    public class G3020_SettingsManager : SyvadexGameSettingManager<G3021_Settings>
    {
        #region Public
        /// <summary>
        /// Fields not assigned here stay null in the returned settings, so a field added to
        /// G3021_Settings needs an entry here too. With these defaults the logout warning (150)
        /// comes 30 below the logout setting (180). The stage-6 hour of 6 s gives 6 × 24 = 144 s,
        /// which again matches secondsPerDay.
        /// </summary>
        public override G3021_Settings CreateNewSettings()
        {
            return new G3021_Settings
            {
                showEula = new SyvadexGameSettingBool(true, "Show EULA"),
                stage6IsActive = new SyvadexGameSettingBool(true, "Stage 6 active"),
                countMeterMonthly = new SyvadexGameSettingBool(false, "Count meters monthly"),
                popUpAutoHideTime = new SyvadexGameSettingInt(5, "Pop-up auto hide time (s)"),
                clickHintShowTime = new SyvadexGameSettingInt(10, "Click hint delay (s)"),
                clickHintShowTimeLong = new SyvadexGameSettingInt(20, "Click hint long delay (s)"),
                autoLogOutTime = new SyvadexGameSettingInt(180, "Auto logout after (s)"),
                autoLogOutWarningTime = new SyvadexGameSettingInt(150, "Auto logout warning after (s)"),
                startYear = new SyvadexGameSettingInt(2024, "Start year"),
                // 0.1 s per game minute gives a game day of 144 s, the same as secondsPerDay.
                secondsPerMinute = new SyvadexGameSettingFloat(0.1f, "Seconds per game minute"),
                secondsPerHourStage6 = new SyvadexGameSettingInt(6, "Seconds per game hour"),
                secondsPerDay = new SyvadexGameSettingInt(144, "Seconds per game day"),
                secondsPerMonth = new SyvadexGameSettingInt(600, "Seconds per game month"),
                sunsetStart = new SyvadexGameSettingInt(17, "Sunset start (h)"),
                sunsetZenith = new SyvadexGameSettingInt(19, "Sunset zenith (h)"),
                sunsetDone = new SyvadexGameSettingInt(21, "Sunset done (h)"),
                nightStart = new SyvadexGameSettingInt(20, "Night start (h)"),
                nightZenith = new SyvadexGameSettingInt(23, "Night zenith (h)"),
                dawnStart = new SyvadexGameSettingInt(5, "Dawn start (h)"),
                dawnEnd = new SyvadexGameSettingInt(7, "Dawn end (h)"),
                birdDefaultSpeed = new SyvadexGameSettingFloat(1f, "Bird speed"),
                birdOnClickSpeed = new SyvadexGameSettingFloat(3f, "Bird speed on click"),
                birdWaitTime = new SyvadexGameSettingFloat(0.25f, "Bird wait rate (1/s)"),
                lineDrawingSpeed = new SyvadexGameSettingFloat(20f, "Line drawing speed (cells/s)"),
                packageSpeed = new SyvadexGameSettingFloat(2f, "Data package speed"),
                packageMaxSpeed = new SyvadexGameSettingFloat(10f, "Data package max speed"),
            };
        }

        /// <summary>
        /// Every save follows a setting change, so listeners are told to re-read the settings.
        /// </summary>
        public override void Save()
        {
            base.Save();
            // Raised after the base save, so a listener that re-reads the settings sees the values
            // that were just handed to the save.
            E1010_Events.OnSettingsChanged.Invoke();
        }
        #endregion
    }
}
