using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// The EMT app window for stages 1 to 5: starts at its menu, opens at the contract screen
    /// when an EMT needs its configuration, and at the control screen once the control link is
    /// open. Exactly one screen of views is active at a time.
    /// </summary>
    public class APP3010_EmtAppView : A_APP1010_AAppView
    {
        #region Variables

        public APP3040_EMTAppModel model;

        public GameObject startView;
        public GameObject configView;
        public GameObject controlView;

        /// <summary>
        /// Every screen of the app, including the three above.
        /// </summary>
        public GameObject[] views;

        /// <summary>
        /// Set by APP3140 while the window is shown.
        /// </summary>
        public static bool isActive;

        /// <summary>
        /// Static, so the value is shared by all instances and the last one enabled wins.
        /// </summary>
        public static Transform currentTransform;
        public static Vector3 GetCurrentPosition() { return currentTransform.position; }

        #endregion

        #region Unity Methods

        protected override void OnEnable()
        {
            base.OnEnable();
            E1010_Events.ShowEMTConfiguration.Register(ShowEMTConfiguration);
            APP1020_ApplicationEvents.OnShowControlView.Register(ShowControlView);

            currentTransform = appWindow.transform;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            E1010_Events.ShowEMTConfiguration.Unregister(ShowEMTConfiguration);
            APP1020_ApplicationEvents.OnShowControlView.Unregister(ShowControlView);
        }

        #endregion

        #region Views

        /// <summary>
        /// Every open from the tile starts at the menu.
        /// </summary>
        public void InitView()
        {
            ChangeView(startView);
        }

        /// <summary>
        /// The contract screen sends on this connection (APP3110), so its ID and EMT end are
        /// stored before the screen shows.
        /// </summary>
        public void ShowEMTConfiguration(C2010_Connection _connection)
        {
            model.currentConfigConnectionID = _connection.ConnectionID;
            model.currentEmtInstance = _connection.GetEndpoint<T20231_EMTStage1to5TileInstance>();

            ChangeView(configView);

            if (OpenAppView())
            {
                OpenAnimation.onStart(_connection.TargetObject.WorldLocation);
            }
        }

        /// <summary>
        /// Control button of the menu: the control screen follows once C4050 has opened the
        /// EMT–SMGW link and raised OnShowControlView.
        /// </summary>
        public void OpenControlConnection()
        {
            APP1020_ApplicationEvents.OnOpenControlConnection.Invoke();
        }

        public void ShowControlView()
        {
            ChangeView(controlView);
        }

        public override void ChangeView(GameObject _toActivate)
        {
            base.ChangeView(_toActivate);
            foreach (GameObject view in views)
            {
                view.SetActive(view == _toActivate);
            }
        }

        #endregion
    }
}
