using System;
using System.Collections.Generic;

namespace Syvadex.PopUps
{
    /// <summary>
    /// Pop-ups shown one after another: the manager that receives SendShowEvent shows
    /// popUps[currentPopUp] and registers ShowNext on its onHidePopUp.
    /// </summary>
    [Serializable]
    public abstract class ASyvadexSequentialPopUps<T> where T : ASyvadexPopUp
    {
        public List<T> popUps = new List<T>();
        [NonSerialized] public int currentPopUp;

        public abstract void SendShowEvent();

        /// <summary>
        /// Starts the sequence from its first pop-up.
        /// </summary>
        public void Show()
        {
            if (currentPopUp < popUps.Count) popUps[currentPopUp].onHidePopUp.Unregister(ShowNext);
            currentPopUp = 0;
            if (popUps.Count > 0) SendShowEvent();
        }

        /// <summary>
        /// Moves on to the next pop-up once the current one was hidden.
        /// </summary>
        public void ShowNext()
        {
            if (currentPopUp < popUps.Count) popUps[currentPopUp].onHidePopUp.Unregister(ShowNext);
            currentPopUp++;
            if (currentPopUp < popUps.Count) SendShowEvent();
        }
    }
}
