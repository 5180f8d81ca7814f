/*
 * Fills a pop-up for a T2022_SMGWTileInstance with its device ID, its firmware version and one row
 * per connected meter, using a fixed set of row widgets set up in the inspector. FillPopUp stores
 * the instance and Update writes every label from it.
 */
using System.Linq;
using Syvadex.i18n;
using TMPro;
using UnityEngine;

namespace BRIRENIX {
    public class P1012_SMGWPopUp : P1010_APopUpFiller
    {
        public TextMeshProUGUI txt_deviceId;
        public TextMeshProUGUI txt_firmwareVersion;
        public P1013_SMGWPopUpMeterInfo[] MeterInfos;

        private T2022_SMGWTileInstance smgwTile;

        public override void FillPopUp(T2000_BaseTileInstance tileInstance)
        {
            // The check compares exact types, so a subclass of T2022_SMGWTileInstance is rejected
            // too; after a rejection the tile stored earlier stays in place.
            if (tileInstance.GetType() != typeof(T2022_SMGWTileInstance)){return;}
            smgwTile = tileInstance as T2022_SMGWTileInstance;
            Update();
        }

        private void Update()
        {
            if (smgwTile == null) {return;}

            txt_deviceId.text = smgwTile.deviceID;
            txt_firmwareVersion.text = smgwTile.firmwareVersion;
            var meters = smgwTile.connectedMeters.Values.ToArray();
            // Rows 0 to n-1 show the meters in the order the dictionary yields its values, and the
            // loop below hides the rest; for example, 2 meters and 4 rows leave rows 2 and 3
            // inactive.
            for (var i = 0; i < meters.Length; i++)
            {
                MeterInfos[i].SetActive(true);
                MeterInfos[i].SetHeader(meters[i].tile.i18n_NameID.GetSection(), meters[i].tile.i18n_NameID.GetLine());
                MeterInfos[i].SetValues(meters[i].GetHumanReadableValue(meters[i].GetCurrentMeterReading().TotalMeterReading));
            }
            for (var i = meters.Length; i < MeterInfos.Length; i++)
            {
                MeterInfos[i].SetActive(false);
            }
        }
    }
}
