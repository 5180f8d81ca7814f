using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Shows the pop-up after SMGW configuration with a correct and ready connection, and hides it
    /// on the next new connection.
    /// </summary>
    public class TUT1023_TutorialSMGWConfigurationPopUp : TUT1020_TutorialPopUpOpener
    {
        private void OnEnable()
        {
            E1010_Events.OnSMGWConfigurated.Register(ShowPopUp);
            E1010_Events.OnNewConnection.Register(HidePopUp);
        }

        private void OnDisable()
        {
            E1010_Events.OnSMGWConfigurated.Unregister(ShowPopUp);
            E1010_Events.OnNewConnection.Unregister(HidePopUp);
        }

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
