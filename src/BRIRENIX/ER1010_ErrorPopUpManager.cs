using BRIRENIX;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// This script is used to control at what time the different error popUps should be shown and shows those.
    /// </summary>
    public class ER1010_ErrorPopUpManager : MonoBehaviour
    {
        /// <value>
        /// Reference for the popUp on string when the terminal isn't configured
        /// </value>
        public P5021_TutorialMapPopUp NoConfigPopUp;

        /// <value>
        /// Reference for the popUp on string when the wrong network is connected
        /// </value>
        public P5021_TutorialMapPopUp WrongNetworkPopUp;

        /// <value>
        /// Reference for the popUp on string when the wrong connection is chosen
        /// </value>
        public P5021_TutorialMapPopUp WrongConnectionPopUp;

        #region LifeCycle


        private void OnEnable()
        {
            E1010_Events.OnNotConfiguredError.Register(ShowErrorNoConfiguration);
            E1010_Events.OnWrongNetworkError.Register(ShowErrorWrongNetwork);
            E1010_Events.OnWrongConnectionError.Register(ShowErrorConnectionNetwork);

        }

        private void OnDisable()
        {
            E1010_Events.OnNotConfiguredError.Unregister(ShowErrorNoConfiguration);
            E1010_Events.OnWrongNetworkError.Unregister(ShowErrorWrongNetwork);
            E1010_Events.OnWrongConnectionError.Unregister(ShowErrorConnectionNetwork);
        }
        #endregion

        public void ShowErrorNoConfiguration(C2010_Connection _connection)
        {
            ShowPopup(_connection, NoConfigPopUp);
        }

        public void ShowErrorWrongNetwork(C2010_Connection _connection)
        {
            ShowPopup(_connection, WrongNetworkPopUp);
        }

        public void ShowErrorConnectionNetwork(C2010_Connection _connection)
        {
            ShowPopup(_connection, WrongConnectionPopUp);
        }

        /// <summary>
        /// Hides a pop-up that is already open before showing it again, so it can jump to the cell
        /// of the new connection.
        /// </summary>
        private void ShowPopup(C2010_Connection _connection, P5021_TutorialMapPopUp _popUp)
        {
            if (_popUp.isShowing)
            {
                _popUp.Hide();
            }

            // Shown at the middle cell of the connection's path, next to the link that caused the
            // error.
            _popUp.ShowAt(_connection.GetPathCenterCell());
        }
    }
}
