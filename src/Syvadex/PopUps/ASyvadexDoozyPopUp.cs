using System;
using Doozy.Engine.UI;
using Syvadex.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Syvadex.PopUps
{
    /// <summary>
    /// A pop-up shown through a Doozy UIPopup of the given name. Its buttons (first accept, second
    /// decline) raise onAcceptPopUp / onDeclinePopUp and hide the pop-up.
    /// </summary>
    [Serializable]
    public abstract class ASyvadexDoozyPopUp : ASyvadexPopUp
    {
        public string popUpName;
        [NonSerialized] public UIPopup popupInstance;
        [NonSerialized] private SyvadexEvent<GameObject> acceptPopUp, declinePopUp;
        public SyvadexEvent<GameObject> onAcceptPopUp => acceptPopUp ??= new SyvadexEvent<GameObject>();
        public SyvadexEvent<GameObject> onDeclinePopUp => declinePopUp ??= new SyvadexEvent<GameObject>();

        /// <summary>
        /// Without a manager the pop-up opens and closes itself.
        /// </summary>
        public override void Show() => Open();
        public override void Hide() => Close();

        #region Used by the managers
        /// <summary>
        /// Opens the Doozy pop-up unless it is open already, has no name, or may only show once.
        /// </summary>
        public bool Open()
        {
            if (popupInstance != null || string.IsNullOrEmpty(popUpName)) return false;
            if (onlyShowOnce && hasShownPopUp) return false;
            popupInstance = UIPopup.GetPopup(popUpName);
            if (popupInstance == null) return false;
            popupInstance.Data.SetButtonsCallbacks(new UnityAction[] { () => Answer(onAcceptPopUp), () => Answer(onDeclinePopUp) });
            popupInstance.Show(false);
            hasShownPopUp = true;
            return true;
        }

        /// <summary>
        /// Hides the open pop-up and raises onHidePopUp; does nothing when it is not open.
        /// </summary>
        public bool Close()
        {
            if (popupInstance == null) return false;
            popupInstance.Hide(false);
            popupInstance = null;
            hasHiddenPopUp = true;
            onHidePopUp.Invoke();
            return true;
        }
        #endregion

        private void Answer(SyvadexEvent<GameObject> _answer)
        {
            var popUpObject = popupInstance != null ? popupInstance.gameObject : null;
            Hide();
            _answer.Invoke(popUpObject);
        }
    }
}
