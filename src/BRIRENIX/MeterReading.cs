/*
 * Value type that stores a meter total and splits it into main and side tariff parts by one
 * fraction.
 */
namespace BRIRENIX
{
    public struct MeterReading
    {
        public double TotalMeterReading;
        public double MainTarifMeterReading;
        public double SideTarifMeterReading;

        /// <summary>
        /// Main gets value times the fraction and Side gets the rest, so Main plus Side equals
        /// Total; e.g. 100 with 0.25 gives Main 25 and Side 75.
        /// </summary>
        public void SetMeterReading(double value, float _usageNightPercentage)
        {
            TotalMeterReading = value;
            MainTarifMeterReading = value * _usageNightPercentage;
            SideTarifMeterReading = value - (value * _usageNightPercentage);
        }

        public static MeterReading CreateMeterReading(double value, float _usageNightPercentage)
        {
            return new MeterReading()
            {
                TotalMeterReading = value,
                MainTarifMeterReading = value * _usageNightPercentage,
                SideTarifMeterReading = value - (value * _usageNightPercentage)
            };
        }
    }
}
