using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace BRIRENIX
{
    /// <summary>
    /// Offers to play again once the game is won; confirming restarts from the start scene.
    /// </summary>
    public class UI2010_Restart : MonoBehaviour
    {
        public string popUpName = "Restart";

        private UIPopup restartPopUp;

        public void ShowRestartPopUp()
        {
            restartPopUp = UIPopup.GetPopup(popUpName);
            if (restartPopUp == null)
            {
                return;
            }

            restartPopUp.Data.SetButtonsCallbacks(new UnityAction[] { Restart });
            restartPopUp.Show(false);
        }

        private void Restart()
        {
            restartPopUp.Hide(false);
            E1010_Events.OnRestart.Invoke();
        }
    }
}
