using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Base of the app views: opens and closes the app window and remembers which screen of the
    /// app is shown. The view sits on an object that stays active, so it hears its open events
    /// while the window is closed.
    /// </summary>
    public abstract class A_APP1010_AAppView : MonoBehaviour
    {
        #region Variables

        public GameObject appWindow;
        public APP1050_AppOpenAnimation OpenAnimation;

        /// <summary>
        /// The screen last passed to ChangeView; null until the app showed a screen.
        /// </summary>
        public GameObject currentView;

        #endregion

        #region Unity Methods

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        #endregion

        #region Window

        /// <summary>
        /// Shows the window; true when it was closed before, so the caller plays the open
        /// animation only for a fresh open.
        /// </summary>
        public bool OpenAppView()
        {
            bool wasClosed = !appWindow.activeSelf;
            appWindow.SetActive(true);
            return wasClosed;
        }

        /// <summary>
        /// Hides the window (the app's close button); the current screen is kept for the next open.
        /// </summary>
        public void CloseAppView()
        {
            appWindow.SetActive(false);
        }

        public virtual void ChangeView(GameObject _toActivate)
        {
            currentView = _toActivate;
        }

        #endregion
    }
}
