using System;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// A placed gateway admin, holding the contract the EMT app sent to it.
    /// </summary>
    public class T2025_GWATileInstance : T2020_ObjectTileInstance
    {
        public bool isContractMonthlyBilling;
        public bool isContractDayNightTariff;

        public T2025_GWATileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1025_GWATile tile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
        }
    }
}
