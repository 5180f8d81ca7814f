/*
 * On enable, waits two frames and then shows the stage intro pop-up unless it has already been
 * shown. Hiding that pop-up raises OnLevelStart, which starts the level.
 */
using System.Collections;
using UnityEngine;

namespace BRIRENIX {
    public class P2040_StageIntroPopUp : MonoBehaviour
    { 
        public P2020_TutorialDoozyPopUp IntroPopUp;

        private void OnEnable()
        {
            StartCoroutine(WaitAndShow());
        }

        private IEnumerator WaitAndShow()
        {
            // Each yield of null resumes on the next frame, so the intro shows two frames after
            // this object is enabled.
            yield return null;
            yield return null;
            StageLoaded();
        }

        private void StageLoaded()
        {
            if (IntroPopUp.hasShownPopUp == true)
            {
                return;
            }
            
            IntroPopUp.Show();
            // The hide handler is registered only when this call actually shows the pop-up.
            IntroPopUp.onHidePopUp.Register(OnHideIntro);
        }

        private void OnHideIntro()
        {
            E1010_Events.OnLevelStart.Invoke();
        }
    }
}
