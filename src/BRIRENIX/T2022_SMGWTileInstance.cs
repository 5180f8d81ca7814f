using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// A placed smart meter gateway: knows the meters and control boxes linked to it, logs the
    /// meter readings that reach it and forwards them to the next receiver.
    /// </summary>
    public class T2022_SMGWTileInstance : T2020_ObjectTileInstance
    {
        #region Variables

        private const int shortLogLength = 10;
        private static readonly System.Random random = new System.Random();

        public string deviceID;
        public string firmwareVersion = "1.0.0";
        public bool isConfigurated;

        public Dictionary<Vector3Int, T2021_MeterTileInstance> connectedMeters = new Dictionary<Vector3Int, T2021_MeterTileInstance>();
        public Dictionary<Vector3Int, T2026_ControlBoxInstance> connectedControlBox = new Dictionary<Vector3Int, T2026_ControlBoxInstance>();

        private readonly List<C3065_RegularMeterPackageData> log = new List<C3065_RegularMeterPackageData>();
        /// <summary>
        /// The newest reading of each meter that was not forwarded yet, oldest first.
        /// </summary>
        private readonly List<C3065_RegularMeterPackageData> pending = new List<C3065_RegularMeterPackageData>();

        #endregion

        #region Construction

        public T2022_SMGWTileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1022_SMGWTile tile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
            deviceID = GenerateDeviceID();
        }

        /// <summary>
        /// Device ID in the shape of a gateway's manufacturer ID: a sector digit, three letters
        /// and ten digits, e.g. "1QRT0012345678".
        /// </summary>
        public static string GenerateDeviceID()
        {
            string _id = "1";
            for (int i = 0; i < 3; i++)
            {
                _id += (char)('A' + random.Next(26));
            }
            for (int i = 0; i < 10; i++)
            {
                _id += random.Next(10);
            }
            return _id;
        }

        #endregion

        #region Connections

        public override void AddConnectedTile(T2020_ObjectTileInstance other)
        {
            base.AddConnectedTile(other);

            if (other is T2021_MeterTileInstance _meter)
            {
                connectedMeters[_meter.LocalPlace] = _meter;
            }
            if (other is T2026_ControlBoxInstance _controlBox)
            {
                connectedControlBox[_controlBox.LocalPlace] = _controlBox;
            }
        }

        public override void RemoveConnectedTile(T2020_ObjectTileInstance other)
        {
            base.RemoveConnectedTile(other);

            if (other is T2021_MeterTileInstance _meter && connectedMeters.TryGetValue(_meter.LocalPlace, out T2021_MeterTileInstance _known) && _known == _meter)
            {
                connectedMeters.Remove(_meter.LocalPlace);
            }
            if (other is T2026_ControlBoxInstance _controlBox && connectedControlBox.TryGetValue(_controlBox.LocalPlace, out T2026_ControlBoxInstance _knownBox) && _knownBox == _controlBox)
            {
                connectedControlBox.Remove(_controlBox.LocalPlace);
            }
        }

        public override bool IsConfigurated()
        {
            return isConfigurated;
        }

        #endregion

        #region Data

        /// <summary>
        /// A meter reading arrives: it is logged under the contract of the linked gateway admin
        /// (yearly, single tariff without one) and queued for forwarding.
        /// </summary>
        public override void SetPackageData(C3061_PackageData _data)
        {
            if (!(_data is C3064_MeterReadingData _reading) || _reading.meterTileInstance == null)
            {
                return;
            }

            T2025_GWATileInstance _gwa = connectedTiles.OfType<T2025_GWATileInstance>().FirstOrDefault();
            C3065_RegularMeterPackageData _entry = C3065_RegularMeterPackageData.Create(_reading,
                _gwa != null && _gwa.isContractMonthlyBilling, _gwa != null && _gwa.isContractDayNightTariff);

            log.Add(_entry);
            if (log.Count > shortLogLength)
            {
                log.RemoveAt(0);
            }
            pending.RemoveAll(_old => _old.meterTileInstance == _entry.meterTileInstance);
            pending.Add(_entry);

            E1010_Events.OnNewSMGWLogData.Invoke(this);
        }

        public override bool HasData()
        {
            return pending.Count > 0;
        }

        /// <summary>
        /// Forwards the oldest pending reading; with several meters each dispatch sends the next.
        /// </summary>
        public override C3061_PackageData GetPackageData()
        {
            if (pending.Count == 0)
            {
                return null;
            }

            C3065_RegularMeterPackageData _entry = pending[0];
            pending.RemoveAt(0);
            return _entry;
        }

        /// <summary>
        /// The latest logged readings, oldest first.
        /// </summary>
        public C3065_RegularMeterPackageData[] GetShortLog()
        {
            return log.ToArray();
        }

        #endregion
    }
}
