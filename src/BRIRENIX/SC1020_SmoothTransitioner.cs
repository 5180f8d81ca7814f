using System;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Eases a UI element's anchored position from a start to a target over a duration, then
    /// reports the arrival. timeTraveled is kept after arrival, so a subclass can start a reverse
    /// move from where the last one stood.
    /// </summary>
    public class SC1020_SmoothTransitioner : MonoBehaviour
    {
        #region Variables

        public float animationDuration = 1f;

        protected RectTransform rectTransform;
        protected float timeTraveled;
        /// <summary>
        /// While set, the element is not moved.
        /// </summary>
        protected bool IsViewOnly;

        private Vector3 startPosition;
        private Vector3 targetPosition;
        private bool isMoving;
        private Action onDone;

        #endregion

        #region Unity Methods

        protected virtual void Start()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        protected virtual void Update()
        {
            if (IsViewOnly || !isMoving || rectTransform == null)
            {
                return;
            }

            rectTransform.anchoredPosition = AnimationUtilities.SmoothTransitionFromAtoB(startPosition, targetPosition, animationDuration, ref timeTraveled);

            if (timeTraveled >= animationDuration)
            {
                isMoving = false;
                PointReachedTargetPosition();
            }
        }

        #endregion

        #region Transition

        public void onStart(Action _onDone, Vector3 _startPosition, float _duration, Vector3 _targetPosition)
        {
            onDone = _onDone;
            startPosition = _startPosition;
            animationDuration = _duration;
            targetPosition = _targetPosition;
            isMoving = true;
        }

        protected virtual void PointReachedTargetPosition()
        {
            onDone?.Invoke();
        }

        #endregion
    }
}
