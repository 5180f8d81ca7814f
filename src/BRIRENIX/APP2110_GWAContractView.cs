/*
 * Mirrors the current GWA tile's contract settings into two toggles. This happens when the
 * component is enabled and again whenever a GWA configuration is sent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX {
	public class APP2110_GWAContractView : MonoBehaviour {

		public APP2020_GwaAppModel model;

		public Toggle isYearlyBilling;
		public Toggle isDayNightTariff;


		// Use this for initialization
		void OnEnable() {
			E1010_Events.SendGWAConfiguration.Register(OnGWAConfigurationSent);
			SetView();
		}

		private void OnDisable() {
			E1010_Events.SendGWAConfiguration.Unregister(OnGWAConfigurationSent);
		}


		private void OnGWAConfigurationSent(C2010_Connection connection) {
			SetView();
		}

		private void SetView() {
			// With no current GWA tile, the toggles keep their last state.
			if(model.currentGwaInstance == null) {
				return;
			}

			// The yearly toggle is the inverse of the stored monthly flag.
			isYearlyBilling.isOn = !model.currentGwaInstance.isContractMonthlyBilling;
			isDayNightTariff.isOn = model.currentGwaInstance.isContractDayNightTariff;
		}
	}
}
