using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Syvadex.PopUps
{
    /// <summary>
    /// Shows pop-ups handed to it and hides each one again after the auto hide time, unless it
    /// was hidden before. Subclasses register ShowPopUp/HidePopUp (or InitPopUp) on their events.
    /// </summary>
    public abstract class ASyvadexPopUpManager<T> : MonoBehaviour where T : ASyvadexPopUp
    {
        private readonly Dictionary<T, Coroutine> autoHides = new Dictionary<T, Coroutine>();

        /// <summary>
        /// Seconds a pop-up stays before it hides on its own; 0 or less keeps it.
        /// </summary>
        protected abstract int autoHideTime();
        protected abstract int longAutoHideTime();

        #region Show and hide
        protected void ShowPopUp(T _popUp)
        {
            InitPopUp(_popUp);
        }

        /// <summary>
        /// Shows the pop-up; the base marks it shown and starts its auto hide.
        /// </summary>
        protected virtual void InitPopUp(T _popUp)
        {
            _popUp.hasShownPopUp = true;
            StopAutoHide(_popUp);
            int seconds = _popUp.useLongAutoHideTime ? longAutoHideTime() : autoHideTime();
            if (_popUp.autoHide && seconds > 0 && isActiveAndEnabled)
                autoHides[_popUp] = StartCoroutine(AutoHide(_popUp, seconds));
        }

        /// <summary>
        /// Called when the pop-up hides; the base stops its auto hide.
        /// </summary>
        protected virtual void HidePopUp(T _popUp)
        {
            StopAutoHide(_popUp);
        }
        #endregion

        #region Auto hide
        private void StopAutoHide(T _popUp)
        {
            if (_popUp != null && autoHides.Remove(_popUp, out var running) && running != null) StopCoroutine(running);
        }

        private IEnumerator AutoHide(T _popUp, int _seconds)
        {
            yield return new WaitForSeconds(_seconds);
            // Removed first so the pop-up's own Hide, which reaches HidePopUp, does not stop this
            // running coroutine.
            autoHides.Remove(_popUp);
            _popUp.Hide();
        }
        #endregion
    }
}
