/*
 * Runtime meter that keeps monthly and minute readings and usages plus a random display ID, and
 * builds reading packages from them. The countMeterMonthly setting decides on every call which
 * pair counts as current. Each package stamps the chosen reading with the cell position, this
 * instance and a date, and GetPackageData takes that date from the unified game time. The meter
 * also formats its OBIS code and a human readable value with the tile's unit.
 */
using Syvadex.i18n;
using System;
using UnityEngine;

namespace BRIRENIX
{
    public class T2021_MeterTileInstance : T2020_ObjectTileInstance
    {
        public MeterReading currentMonthlyMeterReading;
        public MeterReading currentMonthlyMeterUsage;
        public MeterReading currentMinuteMeterReading;
        public MeterReading currentMinuteMeterUsage;

        public T1021_MeterTile meterTile;
        public string meterDisplayID;
        private static readonly System.Random random = new System.Random();

        public T2021_MeterTileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1021_MeterTile tile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
            meterDisplayID = GenerateDisplayID(20);
            meterTile = tile;

            // Both readings start from StartValue split by the night fraction; the usage fields
            // are not set here, so they start as zero structs.
            currentMonthlyMeterReading = MeterReading.CreateMeterReading(meterTile.StartValue, meterTile.UsageNightPercentage);
            currentMinuteMeterReading = MeterReading.CreateMeterReading(meterTile.StartValue, meterTile.UsageNightPercentage);
        }

        /// <summary>
        /// Draws one of 16 hex characters per position, so a length of 20 gives 16^20 possible IDs
        /// and a length of 0 gives an empty string.
        /// </summary>
        public string GenerateDisplayID(int length)
        {
            // One Random is shared by all meters, so meters made in the same tick get different
            // IDs.
            char[] chars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            string finalString = "";

            for (int i = 0; i < length; i++)
            {
                int randomIndex = random.Next(0, chars.Length);
                finalString = finalString + chars[randomIndex];
            }
            return finalString;
        }

        public override C3061_PackageData GetPackageData()
        {
            return GetCurrentMeterData(TS1020_TimeSystemModel.GetUnifiedDateTime());
        }

        public C3064_MeterReadingData GetCurrentMeterData(DateTime _date)
        {
           return CreateMeterReadingData(GetCurrentMeterReading(), _date);
        }

        public C3064_MeterReadingData GetCurrentMeterUsageData(DateTime _date)
        {
            return CreateMeterReadingData(GetCurrentMeterUsage(), _date);
        }

        /// <summary>
        /// The minute getters ignore the monthly setting and always use the minute fields.
        /// </summary>
        public C3064_MeterReadingData GetCurrentMinuteMeterData(DateTime _date)
        {
            return CreateMeterReadingData(currentMinuteMeterReading, _date);
        }

        public C3064_MeterReadingData GetCurrentMinuteMeterUsage(DateTime _date)
        {
            return CreateMeterReadingData(currentMinuteMeterUsage, _date);
        }

        public C3064_MeterReadingData GetStartMeterData(DateTime _date)
        {
            // Rebuilt from the tile on each call, so later changes to the current readings do not
            // affect it.
            MeterReading _startMeterReading = MeterReading.CreateMeterReading(meterTile.StartValue, meterTile.UsageNightPercentage);
            return CreateMeterReadingData(_startMeterReading, _date);
        }

        public C3064_MeterReadingData CreateMeterReadingData(MeterReading _reading, DateTime _date)
        {
            // The struct is copied into the package, so later updates to this meter's readings
            // leave existing packages unchanged, while meterTileInstance still points to this
            // meter.
            return new C3064_MeterReadingData()
            {
                MeterPosition = LocalPlace,
                meterReading = _reading,
                meterTileInstance = this,
                creationTime = _date,
            };
        }

        public MeterReading GetCurrentMeterReading()
        {
            // Returns the monthly reading when countMeterMonthly is true and the minute reading
            // otherwise, so flipping the setting switches the source on the next call.
            return G3020_SettingsManager.GetSettings().countMeterMonthly.Value ? currentMonthlyMeterReading : currentMinuteMeterReading;
        }

        public MeterReading GetCurrentMeterUsage()
        {
            return G3020_SettingsManager.GetSettings().countMeterMonthly.Value ? currentMonthlyMeterUsage : currentMinuteMeterUsage;
        }

        public string GetOBISCode()
        {
            // Only the medium varies; an OBISMedium of "1" gives "1-0:1.8.0*255".
            return $"{meterTile.OBISMedium}-0:1.8.0*255";
        }

        /// <summary>
        /// The "0.##" pattern keeps up to two decimals and drops trailing zeros, e.g. 900.456
        /// becomes 900.46 and 900.5 stays 900.5; a space and the unit text follow.
        /// </summary>
        public string GetHumanReadableValue(double _value)
        {
            // How many decimal do we want to show? Starting value is 2 e.g.: 900.XX 
            return $"{( _value.ToCultureSpecificString("0.##"))} {(meterTile.UnitReference.ToCrossReference())}";
        }
    }
}
