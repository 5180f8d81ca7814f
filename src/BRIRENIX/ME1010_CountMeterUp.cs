/*
 * Advances simulated meter readings for every meter tile instance on each simulated minute and
 * each simulated month, driven by global events registered while the component is enabled. Minute
 * ticks send PV meters through a rise-and-fall output curve between hours 6 and 20, and other
 * meters through a day/night tariff split. Month ticks add a random twelfth of the yearly usage
 * range. Each update adds to the meter's cumulative reading and overwrites the usage of the last
 * period. PV on/off and the charger value are cached from the control settings event, so until
 * that event arrives they stay false and 0.
 */
using System;
using Doozy.Engine;
using DG.Tweening;
using UnityEngine;

namespace BRIRENIX
{
    public class ME1010_CountMeterUp : MonoBehaviour
    {
        /*Parameters lol*/
        public float upCountSpeed = 1;

        /*private vars*/
        private bool pvIsOn;
        /// <summary>
        /// Used as the usage of charger meters in place of a random draw, on both minute and month
        /// ticks.
        /// </summary>
        private int chargerValue;

        /*constants*/
        private const int pvStartTime = 6;
        private const int pvEndTime = 20;
        private const int meterStartTime = 6;
        private const int meterEndTime = 22;
        /// <summary>
        /// 60 × (22 − 6) = 960 day-tariff minutes.
        /// </summary>
        private const int meterDayMinutes = 60 * (meterEndTime - meterStartTime);
        /// <summary>
        /// 60 × (6 + 24 − 22) = 480 night minutes, so day plus night gives the 1440 minutes of a
        /// day.
        /// </summary>
        private const int meterNightMinutes = 60 * (meterStartTime + 24 - meterEndTime);
        private const int minutesInADay = 24 * 60;
        
        /*--- REGISTER EVENTS ---*/
        private void OnEnable()
        {
            // Meters are updated only while this component is enabled; OnDisable removes exactly
            // these three handlers.
            E1010_Events.NewMinute.Register(NewMinute);
            E1010_Events.NewMonth.Register(NewMonth);
            E1010_Events.OnControlSettingsSendDone.Register(UpdateControllee);
        }

        private void OnDisable()
        {
            E1010_Events.NewMinute.Unregister(NewMinute);
            E1010_Events.NewMonth.Unregister(NewMonth);
            E1010_Events.OnControlSettingsSendDone.Unregister(UpdateControllee);
        }


        //##########################################################
        //#####               UPDATE METER FUNCTIONS           #####
        //##########################################################

        #region Actual Functions Here
        private void NewMinute(DateTime _time, float _timeScale)
        {
            // The meter list is fetched again on each tick, so meters added or removed take effect
            // on the next minute; null means there is nothing to update.
            var meters = M1010_ObjectTileInstances.instance.GetMeterTileInstances();
            if (meters == null) return;

            foreach (var meter in meters)
            {
                CountMeterUp(meter, _timeScale);
            }
        }

        private void NewMonth(DateTime _time)
        {
            var meters = M1010_ObjectTileInstances.instance.GetMeterTileInstances();
            if (meters == null) return;

            foreach (var meter in meters)
            {
                // The month's date is not used; every meter gets one month of usage per event.
                CountUp(meter);
            }

        }
        #endregion


        private void UpdateControllee(bool _pvChanged, bool _chargerChanged, bool _pvIsOn, int _chargerValue, int _chargerMax)
        {
            // Only the value flagged as changed is overwritten, so an event about the charger
            // leaves the cached PV state as it was, and the reverse.
            if (_pvChanged) { pvIsOn = _pvIsOn; }
            if (_chargerChanged) { chargerValue = _chargerValue; }
        }
        
        public void CountMeterUp(T2021_MeterTileInstance meter, float _timeScale)
        {
            // PV meters never reach the tariff split of CountUpMinute.
            if (meter.meterTile.IsPV)
            {
                CountPVUpMinute(meter);
                return;
            }

            CountUpMinute(meter, _timeScale);
        }

        //##########################################################
        //#####                		MINUTES   		         #####
        //##########################################################
        private void CountPVUpMinute(T2021_MeterTileInstance meter)
        {
            // The random per-minute value is the peak of the curve, reached at the midpoint of the
            // PV window.
            float usageToday = UnityEngine.Random.Range(meter.meterTile.MinuteUsageMin, meter.meterTile.MinuteUsageMax);
            var now = TS1020_TimeSystemModel.GetUnifiedDateTime();
            float currentPVOutput = 0;
            // Hour 20 still passes the check, but from 20:00 the fraction below exceeds 1, and
            // Mathf.SmoothStep clamps its parameter, so output there is 0.
            if (now.Hour >= pvStartTime && now.Hour <= pvEndTime && pvIsOn)
            {
                // Fraction of the 14-hour window: at 9:30 it is 3.5/14 = 0.25, giving
                // SmoothStep(0, peak, 0.5) = half the peak; at 13:00 it is 0.5, the full peak.
                float hourOfDay = (now.Hour - pvStartTime + now.Minute / 60f) / (pvEndTime - pvStartTime);
                if(hourOfDay <= 0.5f) { currentPVOutput = Mathf.SmoothStep(0, usageToday, hourOfDay * 2); }
                else { currentPVOutput = Mathf.SmoothStep(usageToday, 0, (hourOfDay - 0.5f) * 2); }
            }


            // PV output is split by the night percentage regardless of the time of day.
            float sideTarifUsage = currentPVOutput * meter.meterTile.UsageNightPercentage;
            float mainTarifUsage = currentPVOutput - currentPVOutput * meter.meterTile.UsageNightPercentage;
            // The cumulative reading is divided by ConversionMultiplier, while the last-minute
            // usage below keeps the unconverted value.
            double meterValue = currentPVOutput / meter.meterTile.ConversionMultiplier;

            meter.currentMinuteMeterReading.TotalMeterReading += meterValue;
            meter.currentMinuteMeterReading.SideTarifMeterReading += sideTarifUsage / meter.meterTile.ConversionMultiplier;
            meter.currentMinuteMeterReading.MainTarifMeterReading += mainTarifUsage / meter.meterTile.ConversionMultiplier;

            meter.currentMinuteMeterUsage.TotalMeterReading = currentPVOutput;
            meter.currentMinuteMeterUsage.SideTarifMeterReading = sideTarifUsage;
            meter.currentMinuteMeterUsage.MainTarifMeterReading = mainTarifUsage;
        }

        private void CountUpMinute(T2021_MeterTileInstance meter, float _timeScale)
        {
            float minimum = meter.meterTile.MinuteUsageMin;
            float maximum = meter.meterTile.MinuteUsageMax;

            // Chargers take the cached charger value instead of a random draw from the tile's
            // range.
            float usageToday = meter.meterTile.IsCharger ? chargerValue : UnityEngine.Random.Range(minimum, maximum);
            DateTime now = TS1020_TimeSystemModel.GetUnifiedDateTime();

            // Day tariff from 6:00 to 21:59, the 960 minutes used below.
            if (now.Hour >= meterStartTime && now.Hour < meterEndTime)
            {
                // Rescales so the average per-minute draw is kept over a day: with usage 1 and
                // night share 0.25, a day minute gets 1 × 1440 × 0.75 / 960 = 1.125 and a night
                // minute 1 × 1440 × 0.25 / 480 = 0.75, and 960 × 1.125 + 480 × 0.75 = 1440.
                usageToday = usageToday * minutesInADay * (1 - meter.meterTile.UsageNightPercentage) / meterDayMinutes;
                meter.currentMinuteMeterReading.MainTarifMeterReading += usageToday / meter.meterTile.ConversionMultiplier;
                meter.currentMinuteMeterUsage.MainTarifMeterReading = usageToday;
                meter.currentMinuteMeterUsage.SideTarifMeterReading = 0;
            }
            else
            {
                // Covers 22:00 to 5:59, spread over the 480 night minutes.
                usageToday = usageToday * minutesInADay * meter.meterTile.UsageNightPercentage / meterNightMinutes;
                meter.currentMinuteMeterReading.SideTarifMeterReading += usageToday / meter.meterTile.ConversionMultiplier;
                meter.currentMinuteMeterUsage.MainTarifMeterReading = 0;
                meter.currentMinuteMeterUsage.SideTarifMeterReading = usageToday;
            }

            // The total always grows by the same amount as the one tariff updated this minute.
            meter.currentMinuteMeterReading.TotalMeterReading += usageToday / meter.meterTile.ConversionMultiplier;
            meter.currentMinuteMeterUsage.TotalMeterReading = usageToday;
        }

        //##########################################################
        //#####                		MONTH   		         #####
        //##########################################################

        private void CountUp(T2021_MeterTileInstance meter)
        {
            // A month's range is one twelfth of the tile's yearly range.
            float minimum = meter.meterTile.YearlyUsageMin / 12f;
            float maximum = meter.meterTile.YearlyUsageMax / 12f;

            float usageToday = meter.meterTile.IsCharger ? chargerValue : UnityEngine.Random.Range(minimum, maximum);
            // A switched-off PV system records zero usage for the whole month.
            if(meter.meterTile.IsPV && !pvIsOn) 
            { 
                usageToday = 0; 
            }

            // Monthly values are not divided by ConversionMultiplier, unlike the minute readings.
            double sideTarifUsage = usageToday * meter.meterTile.UsageNightPercentage;
            double mainTarifUsage = usageToday - usageToday * meter.meterTile.UsageNightPercentage;

            meter.currentMonthlyMeterReading.TotalMeterReading += usageToday;
            meter.currentMonthlyMeterReading.SideTarifMeterReading += sideTarifUsage;
            meter.currentMonthlyMeterReading.MainTarifMeterReading += mainTarifUsage;

            meter.currentMonthlyMeterUsage.TotalMeterReading = usageToday;
            meter.currentMonthlyMeterUsage.SideTarifMeterReading = sideTarifUsage;
            meter.currentMonthlyMeterUsage.MainTarifMeterReading = mainTarifUsage;
        }
    }
}
