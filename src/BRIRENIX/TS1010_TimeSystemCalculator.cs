/*
 * Advances the game clock every frame from scaled frame time and stores the result in the time
 * model's static date and time fields. Separate accumulators for minute, hour, day and month each
 * fire their event when they reach their configured length in real seconds. The minute clock
 * (time) and the calendar (date) therefore advance independently. Reset, OnMapChange and the pause
 * event reset or freeze the clock, and on enable a coroutine forces the minute and day ticks after
 * two frames.
 */
#region NameSpaces

using System;
using System.Collections;
using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class TS1010_TimeSystemCalculator : MonoBehaviour
    {
        #region floats

        public TS1020_TimeSystemModel model;

        #endregion

        private void Awake()
        {
            // Update is also called directly here, running one tick with the current
            // Time.deltaTime right after the reset.
            Reset();
            Update();
        }

        private void OnEnable()
        {
            E1010_Events.Reset.Register(Reset);
            E1010_Events.OnMapChange.Register(Reset);
            E1010_Events.PauseTimeSystem.Register(PauseTimeSystem);
            StartCoroutine(WaitAndSend());
        }


        private void OnDisable()
        {
            E1010_Events.Reset.Unregister(Reset);
            E1010_Events.OnMapChange.Unregister(Reset);
            E1010_Events.PauseTimeSystem.Unregister(PauseTimeSystem);
        }

        private void PauseTimeSystem(bool _isPaused)
        {
            model.isPaused = _isPaused;
        }

        public IEnumerator WaitAndSend()
        {
            yield return null;
            yield return null;

            // Filling the minute and day accumulators to their full lengths makes the next Update
            // fire NewMinute and NewDay at once, unless the clock is paused.
            model.timeSinceLastMinute = model.secondsPerMinute;
            model.timeSinceLastDay = model.secondsPerDay;

            Update();
        }

        public void Reset()
        {
            // Both clocks start at 11:00 on January 1 of the configured start year.
            TS1020_TimeSystemModel.date = new DateTime(model.startYear, 1, 1, 11, 0, 0);
            TS1020_TimeSystemModel.time = new DateTime(model.startYear, 1, 1, 11, 0, 0);
            model.timeSinceLastMinute = 0;
            model.timeSinceLastDay = 0;
            model.timeSinceLastMonth = 0;
        }

        private void Update()
        {
            if (model.isPaused)
            {
                return;
            }

            DateTime d = TS1020_TimeSystemModel.date;
            DateTime t = TS1020_TimeSystemModel.time;

            int year = d.Year;

            // Example: with gameSpeed 2 and a 0.5 s frame, each accumulator grows by 1.
            float delta = Time.deltaTime * model.gameSpeed;
            model.timeSinceLastMinute += delta;
            model.timeSinceLastHour += delta;
            model.timeSinceLastDay += delta;
            model.timeSinceLastMonth += delta;

            // The hour is read before the minute is added, so NewTimeHour fires only when that
            // minute crosses an hour, for example 11:59 to 12:00.
            int lastHour = TS1020_TimeSystemModel.time.Hour;

            if (model.timeSinceLastMinute >= model.secondsPerMinute)
            {
                model.timeSinceLastMinute = 0;

                t = TS1020_TimeSystemModel.time.AddMinutes(1);
                // The second argument is minutes per game day; for example, 60 s per day over 1 s
                // per minute gives 60.
                E1010_Events.NewMinute.Invoke(t, model.secondsPerDay / model.secondsPerMinute);

                // True at minutes 0, 15, 30 and 45.
                if (t.Minute % 15 == 0)
                {
                    E1010_Events.NewQuarterHour.Invoke(t);
                }

                if (t.Hour != lastHour)
                {
                    E1010_Events.NewTimeHour.Invoke(t);
                }

                TS1020_TimeSystemModel.time = t;
            }

            if (model.timeSinceLastHour >= model.secondsPerHour)
            {
                model.timeSinceLastHour = 0;

                d = GetNewDate(0, 0, 0, 1, 0);
                E1010_Events.NewDateHour.Invoke(d);
                TS1020_TimeSystemModel.date = d;
            }

            if (model.timeSinceLastDay >= model.secondsPerDay)
            {
                model.timeSinceLastDay = 0;

                d = GetNewDate(0, 0, 1, 0, 0);
                E1010_Events.NewDay.Invoke(d);
                TS1020_TimeSystemModel.date = d;
            }

            if (model.timeSinceLastMonth >= model.secondsPerMonth)
            {
                model.timeSinceLastMonth = 0;

                // AddMonths clamps the day to the target month's length; for example, January 31
                // plus one month gives the last day of February.
                d = TS1020_TimeSystemModel.date.AddMonths(1);
                E1010_Events.NewMonth.Invoke(d);
                TS1020_TimeSystemModel.date = d;
            }

            // year was read before any step this frame. GetNewDate keeps the current year, so only
            // the month step can change it here.
            if (d.Year != year) //if last day of year
            {
                E1010_Events.NewYear.Invoke(d);

                // At year 9999, the largest DateTime year, the clock resets to the start year
                // instead of advancing further.
                if (d.Year == DateTime.MaxValue.Year)
                {
                    Reset();
                    return;
                }
            }

            TS1020_TimeSystemModel.date = d;
        }


        /// <summary>
        /// Each part is taken from a separate shift of the current date, so carries do not pass
        /// between parts; for example, from 23:00, adding one hour yields 00:00 on the same day.
        /// </summary>
        public DateTime GetNewDate(int _yearsToAdd, int _monthsToAdd, int _daysToAdd, int _hoursToAdd,
            int _minutesToAdd)
        {
            return new DateTime(TS1020_TimeSystemModel.date.AddYears(_yearsToAdd).Year,
                TS1020_TimeSystemModel.date.AddMonths(_monthsToAdd).Month,
                TS1020_TimeSystemModel.date.AddDays(_daysToAdd).Day,
                TS1020_TimeSystemModel.date.AddHours(_hoursToAdd).Hour,
                TS1020_TimeSystemModel.date.AddMinutes(_minutesToAdd).Minute, TS1020_TimeSystemModel.date.Second);
        }
    }
}
