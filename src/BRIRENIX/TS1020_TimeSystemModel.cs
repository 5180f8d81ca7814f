/*
 * Holds the clock state. Static date and time fields are shared by all readers. Per-instance
 * accumulators and the pause flag are written by the calculator. Read-only properties fetch the
 * interval lengths and the start year from settings on every access. The date field carries the
 * calendar and the time field carries the time of day.
 */
#region NameSpaces

using System;
using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class TS1020_TimeSystemModel : MonoBehaviour
    {
        public static DateTime date;
        public static DateTime time;

        #region conditions

        public bool isPaused;

        #endregion

        #region class Variables

        public int startYear
        {
            get { return G3020_SettingsManager.GetSettings().startYear.Get(); }
        }

        public float timeSinceLastMinute;

        public float timeSinceLastHour;

        public float timeSinceLastDay;

        public float timeSinceLastMonth;

        public float gameSpeed = 1;

        #endregion


        #region settings

        public float secondsPerMinute
        {
            get { return G3020_SettingsManager.GetSettings().secondsPerMinute.Get(); }
        }

        public int secondsPerHour
        {
            // The hour length comes from the setting named for stage 6, whichever stage is active.
            get { return G3020_SettingsManager.GetSettings().secondsPerHourStage6.Get(); }
        }

        public int secondsPerDay
        {
            get { return G3020_SettingsManager.GetSettings().secondsPerDay.Get(); }
        }

        public int secondsPerMonth
        {
            get { return G3020_SettingsManager.GetSettings().secondsPerMonth.Get(); }
        }

        #endregion

        #region public Static Methods

        public static DateTime GetUnifiedDateTime()
        {
            // Combines the calendar part of date with the time-of-day part of time; for example,
            // date 1 March 11:00 and time 14:30 give 1 March 14:30.
            return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
        }

        #endregion
    }
}
