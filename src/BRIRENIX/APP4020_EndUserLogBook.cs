/*
 * Fills the meter log list model with the short log of the SMGW connected to the current end user.
 * It does this on enable and whenever that SMGW reports new log data.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class APP4020_EndUserLogBook : MonoBehaviour
    {
        public APP4030_EndUserAppModel model;
        public ME2020_MeterDataListModel meterLogModel;

        private void OnEnable()
        {
            E1010_Events.OnNewSMGWLogData.Register(RefreshView);

            if (model.currentEndUserInstance != null)
            {
                RefreshView(model.currentEndUserInstance.connectedSMGW);
            }
        }
        private void OnDisable()
        {
            E1010_Events.OnNewSMGWLogData.Unregister(RefreshView);
        }




        private void RefreshView(T2022_SMGWTileInstance _smgw)
        {
            // Events from other SMGWs are ignored, and a null or empty log leaves the previous
            // list in place.
            if (model.currentEndUserInstance.connectedSMGW == null || _smgw == null || _smgw != model.currentEndUserInstance.connectedSMGW) return;
            C3065_RegularMeterPackageData[] data = _smgw.GetShortLog();
            if (data == null || data.Length == 0)
                return;

            meterLogModel.SetList(data);
        }
    }
}
