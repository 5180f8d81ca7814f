/*
 * Fills a stage-6 SMGW pop-up whose data comes from ST3010_Stage6SMGWPopUps, looked up by the
 * tile's LocalPlace, rather than from the tile instance itself. Meter rows come from a component
 * pool built in Awake. Each fill returns the pooled rows and then takes one row per connected
 * meter.
 */
using Syvadex.i18n;
using Syvadex.PATTERNS;
using TMPro;
using UnityEngine;

namespace BRIRENIX {
    public class P1015_SMGWStage6PopUp : P1010_APopUpFiller
    {
        public TextMeshProUGUI txt_deviceId;
        public TextMeshProUGUI txt_firmwareVersion;
        public GameObject MeterInfoPrefab;
        public GameObject MeterInfoParent;
        
        private T2000_BaseTileInstance tile;

        private ComponentPool<P1013_SMGWPopUpMeterInfo> MeterInfoPool;
        
        private void Awake()
        {
            MeterInfoPool = new ComponentPool<P1013_SMGWPopUpMeterInfo>(MeterInfoPrefab, MeterInfoParent);
        }

        public override void FillPopUp(T2000_BaseTileInstance tileInstance)
        {
            // Unlike the other fillers, this one accepts a tile of any type, because only its
            // LocalPlace is used.
            tile = tileInstance;
            UpdateData();
        }

        private void UpdateData()
        {
            if (tile == null) {return;}
            // Returning every pooled row first means a refill shows only the current meters and no
            // rows left over from an earlier fill.
            MeterInfoPool.PutAllBack(false, true);

            var popUpInfo = ST3010_Stage6SMGWPopUps.instance.GetInfo(tile.LocalPlace);
            txt_deviceId.text = popUpInfo.deviceID;
            txt_firmwareVersion.text = popUpInfo.firmwareVersion;
            foreach (var meterInfo in popUpInfo.connectedMeters.ToArray())
            {
                var popUpMeter = MeterInfoPool.GetPoolComponent(MeterInfoParent.transform);
                popUpMeter.SetActive(true);
                popUpMeter.SetHeader(meterInfo.i18n_NameID.GetSection(), meterInfo.i18n_NameID.GetLine());
                popUpMeter.SetValues(meterInfo.GetReading());
            }            
        }
    }
}
