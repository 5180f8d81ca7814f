using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Syvadex.i18n
{
    /// <summary>
    /// A toggle button that sets the current language when it is switched on
    /// </summary>
    public class SyvadexI18nLanguageButton : MonoBehaviour,IPointerClickHandler
    {
        #region Public Fields

        /// <summary>
        /// Language that will be set after clicking this button
        /// </summary>
        public SystemLanguage languageToSet;

        public float transitionTime = 0.1f;
        public Color OnStateTint;
        public Color OffStateTint;

        
        #endregion

        #region Protected/Private Fields

        [SerializeField] private Graphic graphic;
        
        
        /// <summary>
        /// Group the toggle belongs to
        /// </summary>
        [SerializeField]
        private SyvadexI18nLanguageButtonGroup group;

        /// <summary>
        /// Is the toggle currently on or off?
        /// </summary>
        [Tooltip("Is the toggle currently on or off?")]
        [SerializeField]
        private bool isOn;

        #endregion

        #region Properties

        public bool IsOn
        {
            get => isOn;
            set => Set(value);
        }

        #endregion

        #region Methods

        private void OnEnable()
        { 
            // Registers with the group and, if already on, claims the group's on state before the
            // tint is applied.
            SetGroup(group);
            
            Color col = isOn?OnStateTint : OffStateTint;
            graphic.CrossFadeColor(col, transitionTime, true, true);
        }

        private void OnDisable()
        {
            // Leaves the group while disabled so a hidden button cannot hold the group's on state.
            if (group != null) group.UnregisterButtons(this);
        }

        /// <summary>
        /// Used internally to change the toggle's on/off state
        /// </summary>
        /// <param name="value">The value to set the on/off state to</param>
        public void Set(bool value)
        {
            if (isOn == value)
            {
                return;
            }

            Debug.Log($"Language Button {this.gameObject.name} {value} language is: {languageToSet.ToString()}");

            // Act as a toggle (on/off) switch if there are no ButtonGroup used
            isOn = value;

            // But if there is a ButtonGroup, we need to respect it and ensure we're following
            // its rules
            if (group != null && group.isActiveAndEnabled && isActiveAndEnabled)
            {
                // Inside an active group a button cannot switch itself off when no other button is
                // on, so at least one language stays selected.
                if (isOn || !group.AnyButtonOn())
                {
                    isOn = true;
                    group.NotifyButtonOn(this);
                }
            }

            // The tint is applied after the group check, so a refused switch-off still shows the
            // on tint.
            Color col = isOn?OnStateTint : OffStateTint;
            graphic.CrossFadeColor(col, transitionTime, true, true);

            // Turning a button off never changes the language; only switching one on does.
            if (isOn) SyvadexI18n.instance.SetCurrentLanguage(languageToSet);
        }
        #endregion

        #region Interface Implementation

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Set(!isOn);
        }
        #endregion
        #region Other Methods

        /// <summary>
        /// call from new group to update this buttons group
        /// </summary>
        /// <param name="newGroup"></param>
        private void SetGroup(SyvadexI18nLanguageButtonGroup newGroup)
        {
            if (group != null) group.UnregisterButtons(this);
            group = newGroup;

            // Only register to the new group if it's valid and the toggle itself is valid as well
            if (newGroup != null && isActiveAndEnabled) newGroup.RegisterButtons(this);

            if (newGroup != null && IsOn && isActiveAndEnabled) newGroup.NotifyButtonOn(this);
        }

        /// <summary>
        /// Ensure state and visuals are always synced.
        /// </summary>
        protected void OnDestroy()
        {
            // Lets the group repair its state after this button is gone, for example when it was
            // the one that was on.
            if (group != null) group.EnsureValidState();
        }
        
        #endregion
    }
}
