/*
 * Slides the legend panel between its starting anchored position and that position offset by (x,
 * y), by default (0, -980), reusing the smooth transitioner. ToggleEnabled reverses the direction
 * and plays the matching button animation, and the CloseLegend event closes the legend only if it
 * is open.
 */
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class SC1022_Legend : SC1020_SmoothTransitioner
    {
        private bool isEnabled;
        
        public float x;
        [SerializeField]
        public float y = -980f;
        private Vector2 disabledPos;
        private Vector2 enabledPos;
        public Animator buttonAnimator;

        protected override void Start()
        {
            IsViewOnly = true;
            base.Start();
            disabledPos = rectTransform.anchoredPosition;
            enabledPos = disabledPos + new Vector2(x, y);
            // Starting at the full duration makes the first toggle compute zero elapsed time.
            timeTraveled = animationDuration;
        }

        private void OnEnable()
        {
            E1010_Events.CloseLegend.Register(Disable);
        }

        private void OnDisable()
        {
            E1010_Events.CloseLegend.Unregister(Disable);
        }

        public void Disable()
        {
            if (isEnabled)
                ToggleEnabled();
        }
        public void ToggleEnabled()
        {
            IsViewOnly = false;
            isEnabled = !isEnabled;
            // Remaining time becomes elapsed time: 0.3 s into a 1 s opening turns into 0.7 s into
            // the closing run.
            timeTraveled = Mathf.Max(0,animationDuration - timeTraveled);
            onStart(() => { return; }, isEnabled ? disabledPos : enabledPos, animationDuration, isEnabled ? enabledPos: disabledPos);
            if (isEnabled)
                buttonAnimator.Play("anim_legendFlip");
            else
                buttonAnimator.Play("anim_legendFlipBackwards");
        }

        protected override void PointReachedTargetPosition()
        {
            base.PointReachedTargetPosition();
            IsViewOnly = true;
        }
    }
}
