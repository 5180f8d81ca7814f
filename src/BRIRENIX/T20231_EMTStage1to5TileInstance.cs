/*
 * Keeps the regular meter readings this EMT receives in two logs, each capped at 100 entries: a
 * flat list, and per-day groups that each hold one meter's readings for one calendar date. Each
 * reading updates both logs, remembers its day and meter, and raises OnNewEMTData. The day lookup
 * only matches groups of the meter heard from last, so its answer changes with whichever meter
 * reported most recently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// The EMT of stages 1 to 5: logs the meter readings its gateway forwards and groups them by
    /// meter and day for the on-demand reading.
    /// </summary>
    public class T20231_EMTStage1to5TileInstance : T2023_EMTTileInstance
    {
        #region Variables

        private const int maxLogLength = 100;

        public bool isContractMonthlyBilling;
        public bool isContractDayNightTariff;

        /// <summary>
        /// Day of the newest reading received.
        /// </summary>
        public DateTime LastDayData { get; private set; }

        private readonly List<C3065_RegularMeterPackageData> regularLog = new List<C3065_RegularMeterPackageData>();
        private readonly List<C3065_DayPackageData> dayLog = new List<C3065_DayPackageData>();
        private T2021_MeterTileInstance lastMeter;

        #endregion

        #region Construction

        public T20231_EMTStage1to5TileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1023_EMTTile tile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
        }

        #endregion

        #region Data

        public override void SetPackageData(C3061_PackageData _data)
        {
            if (!(_data is C3065_RegularMeterPackageData _entry) || _entry.meterTileInstance == null)
            {
                return;
            }

            regularLog.Add(_entry);
            // Past the cap the oldest entry is dropped, so the list holds the newest 100 in
            // arrival order.
            if (regularLog.Count > maxLogLength)
            {
                regularLog.RemoveAt(0);
            }

            LastDayData = _entry.creationTime.Date;
            // Must be set before the lookup below, which filters groups by this meter.
            lastMeter = _entry.meterTileInstance;
            C3065_DayPackageData _day = GetOnDemandLogData(LastDayData);
            if (_day == null)
            {
                _day = new C3065_DayPackageData() { meterTileInstance = lastMeter };
                // A new meter or a new date opens a group, and the group list is trimmed from its
                // oldest group like the flat log.
                dayLog.Add(_day);
                if (dayLog.Count > maxLogLength)
                {
                    dayLog.RemoveAt(0);
                }
            }
            // Readings with the same creationTime overwrite each other within the group.
            _day.meterReadings[_entry.creationTime] = _entry.meterReading;

            E1010_Events.OnNewEMTData.Invoke(this);
        }

        public List<C3065_RegularMeterPackageData> GetRegularLogData()
        {
            return new List<C3065_RegularMeterPackageData>(regularLog);
        }

        /// <summary>
        /// The readings of that day from the meter heard from last; null if there are none.
        /// </summary>
        public C3065_DayPackageData GetOnDemandLogData(DateTime _day)
        {
            // A group's date is read from its first key; every key in a group shares that date,
            // because readings are only added to the group whose date matches.
            return dayLog.FirstOrDefault(_data => _data.meterTileInstance == lastMeter && _data.meterReadings.Keys[0].Date == _day.Date);
        }

        public T2022_SMGWTileInstance GetConnectedSMGW()
        {
            return connectedSMGW;
        }

        #endregion
    }
}
