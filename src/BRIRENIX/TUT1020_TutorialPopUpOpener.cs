/*
 * Base for tutorial components that show, position or hide one TutorialMapPopUp. Subclasses decide
 * when these calls happen.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class TUT1020_TutorialPopUpOpener : MonoBehaviour
    {
        public P5021_TutorialMapPopUp TutorialMapPopUp;

        public virtual void ShowPopUp()
        {
            TutorialMapPopUp.Show();
        }
        
        public virtual void ShowPopUpOnPosition(Vector3Int _position)
        {
            TutorialMapPopUp.ShowAt(_position);
        }

        public virtual void HidePopUp()
        {
            TutorialMapPopUp.Hide();
        }   
    }
}
