/*
 * Serializable data for stage 6 SMGW pop-ups. Each info gets a generated device ID on Init and
 * resolves its marker's tilemap cell on first request. It also lists meters whose reading text is
 * formatted for the current language.
 */
using System.Collections.Generic;
using System.Globalization;
using Syvadex.i18n;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [System.Serializable]
    public class ST3020_Stage6SMGWPopUpInfo
    {
        [HideInInspector]
        public string deviceID;
        [HideInInspector]
        public string firmwareVersion;
        public Transform postionMarker;
        private Vector3Int cellPosition = Vector3Int.zero;
        
        public List<ST3030_Stage6SMGWPopUpMeter> connectedMeters = new List<ST3030_Stage6SMGWPopUpMeter>();

        public void Init()
        {
            deviceID = T2022_SMGWTileInstance.GenerateDeviceID();
        }

        public Vector3Int GetCell()
        {
            // Zero doubles as "not yet computed", so a marker on cell (0,0,0) is looked up again
            // on every call.
            if (cellPosition == Vector3Int.zero)
            {
                Tilemap tilemap = M2010_TilemapKeeper.GetPositionTilemap();
                cellPosition = tilemap.WorldToCell(postionMarker.position);
            }

            return cellPosition;
        }
    }
    [System.Serializable]
    public class ST3030_Stage6SMGWPopUpMeter
    {
        public ASyvadexTranslationIdentifier i18n_NameID;
        public int defaultReading = 0;
        public T1021_MeterTile meterTile;

        public string GetReading()
        {
            CultureInfo culture = SyvadexI18n.instance.currentLanguage.GetAsCultureInfo();
            // The integer is formatted with the pattern 0.#, so 1234 becomes 1234 with no
            // separators.
            return  defaultReading.ToString("0.#", culture);
        }
    }
}
