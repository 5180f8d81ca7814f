/*
 * Shared state for the EMT app: the EMT tile that is shown and the ID of its configuration
 * connection.
 */
using UnityEngine;

namespace BRIRENIX {
	public class APP3040_EMTAppModel :MonoBehaviour {

		public T20231_EMTStage1to5TileInstance currentEmtInstance;

		public string currentConfigConnectionID;
	}
}
