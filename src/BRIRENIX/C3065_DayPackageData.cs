using System;
using System.Collections.Generic;

namespace BRIRENIX
{
    /// <summary>
    /// One meter's readings of one day, ordered by time, as the EMT shows them for an on-demand
    /// reading.
    /// </summary>
    public class C3065_DayPackageData : C3061_PackageData
    {
        public T2021_MeterTileInstance meterTileInstance;
        public SortedList<DateTime, MeterReading> meterReadings = new SortedList<DateTime, MeterReading>();
    }
}
