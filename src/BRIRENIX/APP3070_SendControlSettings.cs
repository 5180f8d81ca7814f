/*
 * Edits and sends the PV and charger control settings of the current EMT tile's gateway. Values
 * read on enable form a baseline. The send button is enabled only while the toggle or stepper
 * differs from it. Sending raises OnSendControlSettings and makes the sent values the new
 * baseline. Stepper changes also drive the charger animation's start/stop and speed.
 */
using Syvadex.i18n;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX {
	public class APP3070_SendControlSettings : MonoBehaviour {

		/// <summary>
		/// These baseline values are kept across disable and enable, so they stay unchanged when no
		/// gateway is connected.
		/// </summary>
		bool pvStartValue;
		int chargingStartValue;

		/// <summary>
		/// Holds the previous stepper value, so a change through zero can be detected.
		/// </summary>
		int lastChargerValue;

		public SyvadexI18nStepper chargerStepper;
		public Toggle pvToggle;

		public Button btn_SendSettings;


		public APP3040_EMTAppModel model;

		[Space]
		public Animator anim_Charger;
		public float chargerAnimationMinSpeed;
		public float chargerAnimationMaxSpeed;

		public GameObject img_PVActive;
		public GameObject img_PVInActive;

		void OnEnable() {

			if(model.currentEmtInstance?.GetConnectedSMGW() != null) {

				// Each control box of a matching type overwrites the values, and a box of type All
				// sets both PV and charger. When there are several boxes, the last one wins.
				foreach(T2026_ControlBoxInstance control in model.currentEmtInstance.GetConnectedSMGW().connectedControlBox.Values) {

					if(control.controlBoxTile.controlBoxType == ControlBoxType.PV || control.controlBoxTile.controlBoxType == ControlBoxType.All) {
						pvStartValue = control.PVIsOn;
						pvToggle.isOn = pvStartValue;
						SetPVImage(pvStartValue);
					}

					if(control.controlBoxTile.controlBoxType == ControlBoxType.Charger || control.controlBoxTile.controlBoxType == ControlBoxType.All) {

						chargingStartValue = control.charger;
						chargerStepper.SetValue(chargingStartValue);
						lastChargerValue = chargingStartValue;

						if(chargingStartValue > 0) {
							anim_Charger.SetTrigger("IsCharging");
						} else {
							anim_Charger.SetTrigger("IsNotCharging");
						}
					}
				}
			}

			// Listeners are attached after the initial values are set. Those values therefore do
			// not reach SetPV or SetStepper through these subscriptions.
			pvToggle.onValueChanged.AddListener(SetPV);
			chargerStepper.onNumberChanged += SetStepper;

			CheckButtonState();
		}

		private void OnDisable() {
			// The close event is raised each time the component is disabled.
			APP1020_ApplicationEvents.OnCloseControlSetting.Invoke();

			pvToggle.onValueChanged.RemoveListener(SetPV);
			chargerStepper.onNumberChanged -= SetStepper;
		}


		public void SendControlSettings() {

			bool pv_changed = !(pvStartValue.Equals(pvToggle.isOn));
			bool charger_changed = !(chargingStartValue.Equals(chargerStepper.number));
						
			// Nothing is sent when both values match the baseline.
			if(!(pv_changed || charger_changed)) { return; }

			// The baseline is updated before the event, so CheckButtonState disables the button
			// afterwards.
			pvStartValue = pvToggle.isOn;
			chargingStartValue = chargerStepper.number;

			APP1020_ApplicationEvents.OnSendControlSettings.Invoke(pv_changed, charger_changed, pvToggle.isOn, chargerStepper.number, chargerStepper.maxNumber);

			CheckButtonState();
		}


		public void SetPV(bool _toggleValue) {
			SetPVImage(_toggleValue);
			CheckButtonState();
		}

		public void SetStepper(int _value) {

			int chargerValue = chargerStepper.number;
			// The start or stop animation plays only when the value crosses between zero and
			// nonzero.
			if((chargerValue == 0 && lastChargerValue > 0) || (chargerValue > 0 && lastChargerValue == 0)) {
				anim_Charger.Play(chargerValue > 0 ? "anim_Start" : "anim_Stop");
			}

			float chargerAnimationSpeed = 0;
			if(chargerValue > 0) {

				// For example, with a value of 4, a max of 10, a min speed of 0.5 and a max speed
				// of 2, the ratio is 0.4 and the speed is 1.5*0.4+0.5 = 1.1. A value of 0 gives a
				// speed of 0.
				float valuePercentage = (float)chargerValue / (float)chargerStepper.maxNumber;

				chargerAnimationSpeed = ((chargerAnimationMaxSpeed - chargerAnimationMinSpeed) * valuePercentage) + chargerAnimationMinSpeed;
			}

			anim_Charger.SetFloat("ChargingSpeed", chargerAnimationSpeed);


			lastChargerValue = chargerValue;

			CheckButtonState();
		}

		public void CheckButtonState() {

			bool pv_changed = !(pvStartValue.Equals(pvToggle.isOn));
			bool charger_changed = !(chargingStartValue.Equals(chargerStepper.number));

			// The button is interactable only while at least one value differs from the baseline.
			btn_SendSettings.interactable = pv_changed || charger_changed;
		}


		private void SetPVImage(bool _isActive) {
			img_PVActive.SetActive(_isActive);
			img_PVInActive.SetActive(!_isActive);
		}



	}
}
