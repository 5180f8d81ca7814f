/*
 * Supplies the meter button base class with the SMGW connected to the current EMT tile and the
 * meters attached to that gateway.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRIRENIX {
	public class APP3060_EmtAppViewMeterButtons : APP1060_SetMeterButtons {

		public APP3040_EMTAppModel model;

		protected override List<T2021_MeterTileInstance> GetMeterList(T2022_SMGWTileInstance smgw) {

			// A null result covers both a missing gateway and a missing meter dictionary.
			if(smgw == null) {
				return null;
			}
			
			Dictionary<Vector3Int, T2021_MeterTileInstance> connectedMeters = smgw.connectedMeters;

			if(connectedMeters == null) {
				return null;
			}

			return connectedMeters.Values.ToList();
		}

		protected override T2022_SMGWTileInstance GetSMGW() {
			// Gives null when no EMT tile is current.
			return model.currentEmtInstance?.GetConnectedSMGW();
		}
	}
}
