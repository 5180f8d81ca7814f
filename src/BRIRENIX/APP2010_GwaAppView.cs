/*
 * Drives the gateway app's screen flow by showing exactly one of its view objects at a time
 * through ChangeView. Global events open the app on a GWA tile, open the configuration screen for
 * a connection, and report that a configuration is being sent or has finished. The shared model
 * holds the current GWA tile and the ID of the configuration connection. SendConfig later uses
 * that ID to look the connection up again. Connection changes switch the configuration screen back
 * and forth with the reconnect screen.
 */
using UnityEngine;

namespace BRIRENIX
{
	public class APP2010_GwaAppView : A_APP1010_AAppView
	{
		public GameObject sleepView;
		public GameObject startWakeUpView;
		public GameObject waitForTLSView;
		public GameObject startTAF7View;

		public GameObject setupConfigView;
		public GameObject sendingConfigView;

		public GameObject sendWakeUpView;
		public GameObject sendTAF7View;

		public GameObject DoneSendSettingsView;
		public GameObject reconnectConfigView;

		public APP2020_GwaAppModel model;

		/// <summary>
		/// Closed and cleared in ShowStartWakeUpView and CloseConnection.
		/// </summary>
		private C2010_Connection currentConnection = null;

		/// <summary>
		/// Each handler registered here is unregistered in OnDisable, so a disabled view gets no
		/// events.
		/// </summary>
		protected override void OnEnable() {

			base.OnEnable();

			E1010_Events.OnGWAOpen.Register(OpenGWAApp);
			E1010_Events.ShowGWAConfiguration.Register(ShowGWAConfiguration);
			E1010_Events.SendGWAConfiguration.Register(SendGWAConfiguration);
			E1010_Events.SendGWAConfigurationDone.Register(SendGWAConfigurationDone);

			E1010_Events.OnConnectionsChanged.Register(OnConnectionChanged);
		}

		protected override void OnDisable() {

			base.OnDisable();

			E1010_Events.OnGWAOpen.Unregister(OpenGWAApp);
			E1010_Events.ShowGWAConfiguration.Unregister(ShowGWAConfiguration);
			E1010_Events.SendGWAConfiguration.Unregister(SendGWAConfiguration);
			E1010_Events.SendGWAConfigurationDone.Unregister(SendGWAConfigurationDone);

			E1010_Events.OnConnectionsChanged.Unregister(OnConnectionChanged);
		}


		//Open the App
		private void OpenGWAApp(T2025_GWATileInstance _gwaTileInstance) {
			
			// The tile is stored before any view change, so the child views read the new instance.
			model.currentGwaInstance = _gwaTileInstance;

			// A first open starts on the sleep view. When a view is already set, reopening keeps
			// it.
			if(currentView == null) {
				ShowSleepView();
			}
			
			// The open animation starts at the tile's world location only when OpenAppView returns
			// true.
			if(OpenAppView()) {
				OpenAnimation.onStart(_gwaTileInstance.WorldLocation);
			}
		}

		public void ShowSleepView() {
			ChangeView(sleepView);
		}


		//Open GW-App with config options
		public void ShowGWAConfiguration(C2010_Connection _connection) {

			T2025_GWATileInstance gwaInstance = null;

			// Either end of the connection may be the GWA tile, and the target end is checked
			// first. If neither end is a GWA tile, the model's instance becomes null.
			if(_connection.TargetObject as T2025_GWATileInstance != null) {
				gwaInstance = _connection.TargetObject as T2025_GWATileInstance;
			} else if(_connection.StartObject as T2025_GWATileInstance != null) {
				gwaInstance = _connection.StartObject as T2025_GWATileInstance;
			}

			model.currentGwaInstance = gwaInstance;

			ChangeView(setupConfigView);

			if(OpenAppView()) {
				OpenAnimation.onStart(_connection.TargetObject.WorldLocation);
			}

			// SendConfig needs this ID to find the connection again.
			model.currentConfigConnectionID = _connection.ConnectionID;

			// Without a correct and ready GWA–SMGW connection, the reconnect screen replaces the
			// setup screen at once.
			if(!CheckConfigConnection()) {
				ShowReconnectConfigView();
			}
		}

		public void ShowReconnectConfigView() {
			ChangeView(reconnectConfigView);
		}

		//Called, when we successfuly re establish the connection on this device
		public void OnReconnected() {
			ChangeView(setupConfigView);
		}

		public void OnConnectionChanged() {

			// Connection changes matter only while the setup or reconnect screen is showing. The
			// check then picks which of the two is shown, even when that screen is already active.
			if(currentView == setupConfigView || currentView == reconnectConfigView) {
				if(CheckConfigConnection()) {
					OnReconnected();
				} else {
					ShowReconnectConfigView();
				}
			}
		}

		public bool CheckConfigConnection() {

			// Succeeds only when the connection manager reports correct and ready connections
			// between GWA and SMGW tile types.
			return C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfTypes(typeof(T1025_GWATile), typeof(T1022_SMGWTile));

		}

		/// <summary>
		/// Runs when SendConfig raises the SendGWAConfiguration event, and shows the sending
		/// screen.
		/// </summary>
		public void SendGWAConfiguration(C2010_Connection _connection) {
			ChangeView(sendingConfigView);
		}

		public void SendGWAConfigurationDone(T2020_ObjectTileInstance _objectTileInstance) {
			ChangeView(DoneSendSettingsView);
		}

		/// <summary>
		/// Send button of the configuration screen: sends on the stored configuration connection
		/// if it still exists.
		/// </summary>
		public void SendConfig() {
			C2010_Connection connection = model.currentConfigConnectionID == null ? null : C1010_ConnectionManager.instance.GetConnection(model.currentConfigConnectionID);
			if(connection != null) {
				E1010_Events.SendGWAConfiguration.Invoke(connection);
			}
		}



		public void ShowStartWakeUpView() {

			// The result of OpenAppView is ignored here, so no open animation plays.
			base.OpenAppView();

			currentConnection?.Close();
			currentConnection = null;

			ChangeView(startWakeUpView);
		}


		public void ShowWaitForTLS() {
			ChangeView(waitForTLSView);
		}

		public void ShowStartTAF7View() {

			base.OpenAppView();

			ChangeView(startTAF7View);
		}

		public void SendWakeUp() {
			ChangeView(sendWakeUpView);
			APP1020_ApplicationEvents.OnSendSMGWWakeUp.Invoke();
		}

		public void SendTAF7() {
			ChangeView(sendTAF7View);
			APP1020_ApplicationEvents.OnSendTAF7.Invoke();
		}

		public void CloseConnection() {

			currentConnection?.Close();
			currentConnection = null;

			ChangeView(sleepView);
		}

		/// <summary>
		/// After the base call, each of the ten view objects is active only if it is the argument.
		/// For example, ChangeView(setupConfigView) leaves that one view active and the other nine
		/// inactive. Passing any other object hides all ten.
		/// </summary>
		public override void ChangeView(GameObject _toActivate) {

			base.ChangeView(_toActivate);
			
			sleepView.SetActive(sleepView == _toActivate);
			startWakeUpView.SetActive(startWakeUpView == _toActivate);
			waitForTLSView.SetActive(waitForTLSView == _toActivate);
			startTAF7View.SetActive(startTAF7View == _toActivate);

			setupConfigView.SetActive(setupConfigView == _toActivate);
			sendingConfigView.SetActive(sendingConfigView == _toActivate);

			sendWakeUpView.SetActive(sendWakeUpView == _toActivate);
			sendTAF7View.SetActive(sendTAF7View == _toActivate);

			DoneSendSettingsView.SetActive(DoneSendSettingsView == _toActivate);

			reconnectConfigView.SetActive(reconnectConfigView == _toActivate);
		}
	}
}
