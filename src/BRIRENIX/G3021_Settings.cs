/*
 * Holds the game's settings as public fields, grouped into general, time, day-and-night hours and
 * animation settings. G3030_SettingsView gives each field of bool, int or float setting type a row
 * named after the field, so a field of any other type is stored but not shown. No field has an
 * initializer here; CreateNewSettings is what fills them with defaults.
 */
using Syvadex.GameSettings;

namespace BRIRENIX
{
    /// <summary>
    /// Every setting the game reads through G3020_SettingsManager.GetSettings(). Each one keeps its
    /// label and value in settings.json; defaults come from G3020_SettingsManager.CreateNewSettings.
    /// </summary>
    public class G3021_Settings : SyvadexGameSettingsData
    {
        #region General
        public SyvadexGameSettingBool showEula;
        public SyvadexGameSettingBool stage6IsActive;
        public SyvadexGameSettingBool countMeterMonthly;
        public SyvadexGameSettingInt popUpAutoHideTime;
        public SyvadexGameSettingInt clickHintShowTime;
        public SyvadexGameSettingInt clickHintShowTimeLong;
        public SyvadexGameSettingInt autoLogOutTime;
        public SyvadexGameSettingInt autoLogOutWarningTime;
        #endregion

        #region Time
        public SyvadexGameSettingInt startYear;
        /// <summary>
        /// The only float among the time settings, so a game minute can last a fraction of a
        /// second, 0.1 s by default.
        /// </summary>
        public SyvadexGameSettingFloat secondsPerMinute;
        public SyvadexGameSettingInt secondsPerHourStage6;
        public SyvadexGameSettingInt secondsPerDay;
        public SyvadexGameSettingInt secondsPerMonth;
        #endregion

        #region Day and night (hours)
        public SyvadexGameSettingInt sunsetStart;
        public SyvadexGameSettingInt sunsetZenith;
        public SyvadexGameSettingInt sunsetDone;
        public SyvadexGameSettingInt nightStart;
        public SyvadexGameSettingInt nightZenith;
        public SyvadexGameSettingInt dawnStart;
        public SyvadexGameSettingInt dawnEnd;
        #endregion

        #region Animations
        public SyvadexGameSettingFloat birdDefaultSpeed;
        public SyvadexGameSettingFloat birdOnClickSpeed;
        public SyvadexGameSettingFloat birdWaitTime;
        public SyvadexGameSettingFloat lineDrawingSpeed;
        public SyvadexGameSettingFloat packageSpeed;
        public SyvadexGameSettingFloat packageMaxSpeed;
        #endregion
    }
}
