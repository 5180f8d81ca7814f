/*
 * Fills the meter log list model with the current EMT tile's regular log packages. This happens
 * when the component is enabled and on each OnNewEMTData event for that same tile.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CP.ProChart;

namespace BRIRENIX {
	/// <summary>
	/// Sets the list of logged data on graphic label
	/// </summary>
	public class APP3030_EMTLogView : MonoBehaviour {

		public APP3040_EMTAppModel model;

		public ME2020_MeterDataListModel meterLogModel;

		private void OnEnable() {

			E1010_Events.OnNewEMTData.Register(RefreshView);

			RefreshView(model.currentEmtInstance);
		}

		private void OnDisable() {

			E1010_Events.OnNewEMTData.Unregister(RefreshView);
		}
				

		private void RefreshView(T20231_EMTStage1to5TileInstance _emt) {

			// Events for any other EMT tile are ignored.
			if(_emt != model.currentEmtInstance) {
				return;
			}

			List<C3065_RegularMeterPackageData> logData = model.currentEmtInstance.GetRegularLogData();

			// An empty or null log leaves the previously shown list in place.
			if(logData == null || logData.Count == 0) {
				return;
			}

			meterLogModel.SetList(logData.ToArray());
		}



	}
}
