/*
 * Shows the EULA window on enable if settings ask for it and it has not been accepted for the
 * current Application.version; Accept stores acceptance in PlayerPrefs and hides the window, and
 * Decline quits.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class G1020_Eula : MonoBehaviour
    {
        public GameObject eulaWindow;

        private void OnEnable()
        {
            var eulaAcceptedKey = Application.version + "HasShownEULA";
            var eulaAccepted = PlayerPrefs.HasKey(eulaAcceptedKey) &&
                               PlayerPrefs.GetInt(eulaAcceptedKey) == 1;

            eulaWindow.SetActive(G3020_SettingsManager.GetSettings().showEula.Get() && !eulaAccepted);
        }

        public void Accept()
        {
            PlayerPrefs.SetInt(Application.version + "HasShownEULA", 1);
            eulaWindow.SetActive(false);
        }

        public void Decline()
        {
            Application.Quit();
        }
    }
}
