/*
 * Shows the system data of the current end user's SMGW and refreshes it every frame. The data
 * covers the device ID, firmware version, one info panel per connected meter, and the first
 * connected control box. Update reads model.currentEndUserInstance on every frame, so it must be
 * set while this object is active.
 */
using UnityEngine;
using TMPro;
using System.Linq;



namespace BRIRENIX
{
    public class APP4021_EndUserSystem : MonoBehaviour
    {
        public TextMeshProUGUI txt_deviceId;
        public TextMeshProUGUI txt_firmwareVersion;

        public P1013_SMGWPopUpMeterInfo[] MeterInfos;
        public P1014_ControlBoxPopUp controlboxInfo;


        public APP4030_EndUserAppModel model;

        void Update()
        {
            RefreshView(model.currentEndUserInstance.connectedSMGW);
        }
        private void RefreshView(T2022_SMGWTileInstance _smgw)
        {
            if (model.currentEndUserInstance.connectedSMGW == null || _smgw == null || _smgw != model.currentEndUserInstance.connectedSMGW) return;

            txt_deviceId.text = _smgw.deviceID;
            txt_firmwareVersion.text = _smgw.firmwareVersion;

            // MeterInfos needs at least as many panels as there are connected meters, and panels
            // are filled in the dictionary's value order. With two meters and four panels, panels
            // 0 and 1 are filled and panels 2 and 3 are hidden.
            T2021_MeterTileInstance[] meters = _smgw.connectedMeters.Values.ToArray();
            for (int i = 0; i < meters.Length; i++)
            {
                MeterInfos[i].SetActive(true);
                MeterInfos[i].SetHeader(meters[i].tile.i18n_NameID.GetSection(), meters[i].tile.i18n_NameID.GetLine());
                MeterInfos[i].SetValues(meters[i].meterDisplayID);
            }

            // Alle restlichen die nicht verwendet werden, deaktivieren
            for (int i = meters.Length; i < MeterInfos.Length; i++)
            {
                MeterInfos[i].SetActive(false);
            }


            T2026_ControlBoxInstance controlBoxInstance = null;
            // Only the first control box is shown; if there is none, the popup is hidden.
            if (_smgw.connectedControlBox != null && _smgw.connectedControlBox.Values.Count > 0)
            {
                controlBoxInstance = _smgw.connectedControlBox.Values.First();
            }


            if(controlBoxInstance != null)
            {
                controlboxInfo.gameObject.SetActive(true);
                controlboxInfo.FillPopUp(controlBoxInstance);
            } else
            {
                controlboxInfo.gameObject.SetActive(false);

            }
        }
    }
}
