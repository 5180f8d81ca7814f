/*
 * Hides the tutorial box's current popup whenever the mission log is shown, listening only while
 * enabled.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class ME3011_HidePopUpOnMissionLogShow : MonoBehaviour
    {
        public P5030_TutorialBoxPopUpComponent popUp;

        private void OnEnable()
        {
            E1010_Events.OnMissionLogShow.Register(HidePopUp);
        }

        private void OnDisable()
        {
            E1010_Events.OnMissionLogShow.Unregister(HidePopUp);
        }

        private void HidePopUp()
        {
            popUp.currentPopUp.Hide();
        }
    }
}
