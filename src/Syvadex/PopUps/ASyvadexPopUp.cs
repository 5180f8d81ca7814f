using System;
using Syvadex.Events;

namespace Syvadex.PopUps
{
    /// <summary>
    /// A pop-up described inline in a component's fields. Show and Hide are routed by subclasses
    /// (usually through an event to their manager); onHidePopUp fires once the pop-up was hidden.
    /// </summary>
    [Serializable]
    public abstract class ASyvadexPopUp
    {
        public bool onlyShowOnce;
        /// <summary>
        /// The manager hides the pop-up on its own after its auto hide time (0 or less: never).
        /// </summary>
        public bool autoHide = true;
        public bool useLongAutoHideTime;

        [NonSerialized] public bool hasShownPopUp;
        [NonSerialized] public bool hasHiddenPopUp;
        [NonSerialized] private SyvadexEvent hidePopUp;
        /// <summary>
        /// Created on first use, so copies made without running initialisers still have one.
        /// </summary>
        public SyvadexEvent onHidePopUp => hidePopUp ??= new SyvadexEvent();

        public abstract void Show();
        public abstract void Hide();
    }
}
