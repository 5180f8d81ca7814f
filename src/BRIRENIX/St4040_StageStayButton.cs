/*
 * Shows the next-stage button when OnStageStay fires and hides it whenever a stage finishes
 * loading. A click hides the button first and then requests the next stage; that load later raises
 * OnStageLoaded, which hides it again.
 */
#region NameSpaces

using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class St4040_StageStayButton : MonoBehaviour
    {
        public GameObject nextStageButton;

        #region MonoBehaviour

        private void OnEnable()
        {
            E1010_Events.OnStageStay.Register(ShowStageStayButton);
            E1010_Events.OnStageLoaded.Register(HideStageStayButton);
        }

        private void OnDisable()
        {
            E1010_Events.OnStageStay.Unregister(ShowStageStayButton);
            E1010_Events.OnStageLoaded.Unregister(HideStageStayButton);
        }

        #endregion

        #region privateMethods

        private void ShowStageStayButton()
        {
            nextStageButton.SetActive(true);
        }

        private void HideStageStayButton()
        {
            nextStageButton.SetActive(false);
        }

        public void OnNextStageClicked()
        {
            HideStageStayButton();
            E1010_Events.OnLoadNextStage.Invoke();
        }

        #endregion
    }
}
