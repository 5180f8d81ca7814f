/*
 * Asset from Unity's Create menu that configures one kind of meter, with its units, tariff split,
 * start value and OBIS medium, and creates a meter instance for each placed cell.
 */
using Syvadex.i18n;
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_Meter", menuName = "BRIRENIX/Tiles/Meter Tile", order = 0)]
    public class T1021_MeterTile : T1020_ObjectTile
    {
        public SyvadexI18nReference UnitReference;
        public SyvadexI18nReference UnitUsageReference;
        public SyvadexI18nReference UnitLongReference;


        /// <summary>
        /// The meter instance reads this as the fraction of StartValue that goes to the main
        /// tariff.
        /// </summary>
        [Tooltip("How much percent of the total usage is at night?"), Range(0,1)]
        public float UsageNightPercentage = 0.5f;

        [Tooltip("Used to multiply by this value to convert from Unit to UnitUsage or divide by it to Convert from UnitUsage to Unit. e.G. 1000 to convert from kilowatt to watt")]
        public int ConversionMultiplier;

        public string MeteringIdPrefix;
        public string OBISMedium;

        public float MinuteUsageMin, MinuteUsageMax;
        public float YearlyUsageMin, YearlyUsageMax;
        public bool IsPV, IsCharger;

        /// <summary>
        /// Becomes both the monthly and the minute reading of each new instance, and
        /// GetStartMeterData reads it again.
        /// </summary>
        public float StartValue;

        public override T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            // Each call makes a new Guid; the name is the cell's x and y joined by a comma, so z
            // is dropped, e.g. (3,-2,0) becomes "3,-2".
            return new T2021_MeterTileInstance(Guid.NewGuid(), _localPlace, _map.CellToWorld(_localPlace), _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this);
        }
    }
}
