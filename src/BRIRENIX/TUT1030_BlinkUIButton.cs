/*
 * Shows a blink animation over a UI button while the button is interactable and blinking is still
 * allowed for the current stage.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class TUT1030_BlinkUIButton : MonoBehaviour
    {
        public Selectable button;
        public GameObject blinkAnim;
        public bool isBlinking = true;
        [FormerlySerializedAs("stage")] public int activateOnlyUntilStage;

        /// <summary>
        /// Runs each frame and calls SetActive only when the wanted state differs from the current
        /// one.
        /// </summary>
        private void Update()
        {
            bool show = button.IsInteractable() && IsBlinking();
            if (blinkAnim != null && blinkAnim.activeSelf != show)
            {
                blinkAnim.SetActive(show);
            }
        }

        private bool IsBlinking()
        {
            // A value of 0 means no stage limit. Otherwise blinking stays on up to and including
            // that stage: with 3, stage 3 blinks and stage 4 does not.
            return isBlinking && (activateOnlyUntilStage == 0 || activateOnlyUntilStage >= ST4100_StageManager.GetCurrentStage().stageNumber);
        }

        /// <summary>
        /// Clears isBlinking for good, so Update will not turn the animation back on.
        /// </summary>
        public void StopBlink()
        {
            isBlinking = false;
            blinkAnim.SetActive(false);
        }
    }
}
