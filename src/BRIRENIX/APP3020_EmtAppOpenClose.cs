/*
 * Opens the EMT app for a tile that the OnEMTOpen event delivers. It stores the tile in the EMT
 * and app models, initializes the view, and plays the open animation only when the view reports
 * that it opened.
 */
using UnityEngine;

namespace BRIRENIX {
	public class APP3020_EmtAppOpenClose : MonoBehaviour {

		public APP3010_EmtAppView view;
		public APP3040_EMTAppModel model;

		public APP1040_AppModel appModel;

		public APP1050_AppOpenAnimation OpenAnimation;


		// Use this for initialization
		protected void OnEnable() {

			E1010_Events.OnEMTOpen.Register(OpenEMTApp);
		}


		protected void OnDisable() {

			E1010_Events.OnEMTOpen.Unregister(OpenEMTApp);

		}
		public void OpenEMTApp(T20231_EMTStage1to5TileInstance _EMTTileInstance) {

			// The canvases are updated before InitView runs.
			Canvas.ForceUpdateCanvases();

			// Both models are set before InitView, so the view can read the new instance.
			model.currentEmtInstance = _EMTTileInstance;
			appModel.currentEmtInstance = _EMTTileInstance;


			view.InitView();

			if(view.OpenAppView()) {
				OpenAnimation.onStart(_EMTTileInstance.WorldLocation);
			}

		}

		public void CloseEMTApp() {
			view.CloseAppView();
		}

	}
}
