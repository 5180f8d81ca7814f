using System;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// A placed control box with the PV switch state and charger level last sent to it.
    /// </summary>
    public class T2026_ControlBoxInstance : T2020_ObjectTileInstance
    {
        public T1026_ControlBoxTile controlBoxTile;
        public bool PVIsOn;
        public int charger;

        public T2026_ControlBoxInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1020_ObjectTile tile, T1026_ControlBoxTile _controlBoxTile) : base(guid, localPlace, worldLocation, name, packageDispatchRate, tile)
        {
            controlBoxTile = _controlBoxTile;
        }
    }
}
