namespace BRIRENIX
{
    /// <summary>
    /// A meter reading as the gateway logs and forwards it: the reading, the usage of the running
    /// period and the contract it is billed under.
    /// </summary>
    public class C3065_RegularMeterPackageData : C3064_MeterReadingData
    {
        #region Variables

        public struct MeterUsage
        {
            public double TotalMeterUsage;
            public double MainTarifMeterUsage;
            public double SideTarifMeterUsage;
        }

        public MeterUsage meterUsage;
        public bool isMonthlyBilling;
        public bool isDayNightTariff;

        #endregion

        #region Methods

        /// <summary>
        /// Copies the reading and takes the meter's usage of the running period at this moment.
        /// </summary>
        public static C3065_RegularMeterPackageData Create(C3064_MeterReadingData _reading, bool _isMonthlyBilling, bool _isDayNightTariff)
        {
            MeterReading usage = _reading.meterTileInstance.GetCurrentMeterUsage();

            return new C3065_RegularMeterPackageData()
            {
                MeterPosition = _reading.MeterPosition,
                meterReading = _reading.meterReading,
                meterTileInstance = _reading.meterTileInstance,
                creationTime = _reading.creationTime,
                meterUsage = new MeterUsage()
                {
                    TotalMeterUsage = usage.TotalMeterReading,
                    MainTarifMeterUsage = usage.MainTarifMeterReading,
                    SideTarifMeterUsage = usage.SideTarifMeterReading
                },
                isMonthlyBilling = _isMonthlyBilling,
                isDayNightTariff = _isDayNightTariff,
            };
        }

        /// <summary>
        /// Tariff use case: TAF2 for time-variable (day/night) tariffs, TAF1 otherwise.
        /// </summary>
        public string GetTAFString()
        {
            return isDayNightTariff ? "TAF2" : "TAF1";
        }

        #endregion
    }
}
