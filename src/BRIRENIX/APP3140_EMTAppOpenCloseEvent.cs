/*
 * Keeps the static EMT app active flag in step with this object's enabled state, and raises
 * matching opened and closed events.
 */
using UnityEngine;
namespace BRIRENIX {
	public class APP3140_EMTAppOpenCloseEvent : MonoBehaviour {

		// Use this for initialization
		void OnEnable() {

			APP3010_EmtAppView.isActive = true;

			E1010_Events.EMTAppOpened.Invoke();

		}

		private void OnDisable() {

			APP3010_EmtAppView.isActive = false;


			E1010_Events.EMTAppClosed.Invoke();

		}
	}
}
