/*
 * Holds one meter reading as a package, together with the grid cell, the meter instance it came
 * from and a timestamp. It can be copied, or created with an all-zero reading.
 */
using System;
using UnityEngine;

namespace BRIRENIX
{
    public class C3064_MeterReadingData : C3061_PackageData
    {
        public Vector3Int MeterPosition;
        public MeterReading meterReading;
        public T2021_MeterTileInstance meterTileInstance;
        public DateTime creationTime;

        /// <summary>
        /// Shallow copy: the MeterReading struct is copied by value, but the new object points to
        /// the same meter instance.
        /// </summary>
        public C3064_MeterReadingData Copy()
        {
            return new C3064_MeterReadingData()
            {
                MeterPosition = MeterPosition,
                meterReading = meterReading,
                meterTileInstance = meterTileInstance,
                creationTime = creationTime,
            };
        }

        /// <summary>
        /// Gives a package before any value exists; Total, Main and Side all start at 0.
        /// </summary>
        public static C3064_MeterReadingData CreateEmpty(Vector3Int _pos, T2021_MeterTileInstance _meterTileInstance, DateTime _creationTime)
        {
            MeterReading emptyReading = new MeterReading()
            {
                TotalMeterReading = 0d,
                MainTarifMeterReading = 0d,
                SideTarifMeterReading = 0d
            };

            return new C3064_MeterReadingData()
            {
                MeterPosition = _pos,
                meterReading = emptyReading,
                meterTileInstance = _meterTileInstance,
                creationTime = _creationTime,
            };
        }
    }
}
