/*
 * Shows a tutorial pop-up after the SMGW is configured, provided a correct and ready connection
 * between a GWA and an SMGW exists. Any new connection hides it.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class TUT1023_TutorialSMGWConfigurationPopUp : TUT1020_TutorialPopUpOpener
    {
        private void OnEnable()
        {
            E1010_Events.OnSMGWConfigurated.Register(ShowPopUpOnConfiguration);
            E1010_Events.OnNewConnection.Register(HidePopUp);
        }

        private void OnDisable()
        {
            E1010_Events.OnSMGWConfigurated.Unregister(ShowPopUpOnConfiguration);
            E1010_Events.OnNewConnection.Unregister(HidePopUp);
        }

        /// <summary>
        /// The configuration reaches the SMGW over its connection to the GWA, which is checked.
        /// </summary>
        private void ShowPopUpOnConfiguration()
        {
            // ShowPopUp runs once for each matching connection, so several ready connections call
            // Show several times. If none exist, nothing is shown.
            C1010_ConnectionManager.instance.GetConnections().FindAll(_c => _c.IsConnectionOfTypes(typeof(T1025_GWATile), typeof(T1022_SMGWTile))).ForEach(ShowPopUp);
        }

        /// <summary>
        /// Connections that are not correct and ready are ignored.
        /// </summary>
        public void ShowPopUp(C2010_Connection _connection)
        {
            if (!_connection.IsCorrectAndReady())
            {
                return;
            }
            
            ShowPopUp();
        }

        public void HidePopUp(C2010_Connection _connection)
        {
            HidePopUp();
        }
    }
}
