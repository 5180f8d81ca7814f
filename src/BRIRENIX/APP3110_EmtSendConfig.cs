/*
 * Sends the EMT configuration over the stored configuration connection. It then writes the two
 * contract toggles onto that connection's GWA tile and onto the current EMT tile.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX {
	public class APP3110_EmtSendConfig : MonoBehaviour {


		public APP3040_EMTAppModel model;

		public Toggle isYearlyBilling;
		public Toggle isDayNightTariff;


		public void SendConfig() {

			C2010_Connection connection = model.currentConfigConnectionID == null ? null : C1010_ConnectionManager.instance.GetConnection(model.currentConfigConnectionID);

			// Without a stored ID, or with a connection that no longer exists, nothing is sent.
			if(connection == null) {
				return;
			}


			// The event is raised before the GWA lookup, so it fires even when the contract flags
			// are then skipped.
			E1010_Events.SendEMTConfiguration.Invoke(connection);

			T2025_GWATileInstance gwaInstance = null;

			// The target end is checked before the start end.
			if(connection.TargetObject as T2025_GWATileInstance != null) {
				gwaInstance = connection.TargetObject as T2025_GWATileInstance;
			} else if(connection.StartObject as T2025_GWATileInstance != null) {
				gwaInstance = connection.StartObject as T2025_GWATileInstance;
			}
			if(gwaInstance == null) { return; }

			// The monthly flag is the inverse of the yearly toggle.
			gwaInstance.isContractMonthlyBilling = !isYearlyBilling.isOn;
			gwaInstance.isContractDayNightTariff = isDayNightTariff.isOn;

			// The same values are copied to the EMT tile.
			model.currentEmtInstance.isContractMonthlyBilling = !isYearlyBilling.isOn;
			model.currentEmtInstance.isContractDayNightTariff = isDayNightTariff.isOn;
		}

	}
}
