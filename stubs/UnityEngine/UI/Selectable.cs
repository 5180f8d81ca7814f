// Stand-in for Unity's UnityEngine.UI Selectable, Button, Toggle, ToggleGroup, Slider and Scrollbar (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity's selectable controls: a click reaches a Button or Toggle only through
    /// AcceptsClick, a Toggle and its ToggleGroup keep the group's list and on-states in step
    /// through SetGroup, Set and NotifyToggleOn, and Slider and Scrollbar clamp a new value and
    /// notify only when it changes.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // Own flag and every enabled CanvasGroup on this object and above.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            // Every ancestor with an enabled CanvasGroup is checked; this stub does not stop
            // climbing at a group with ignoreParentGroups set, unlike Unity, which stops there.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        /// <summary>
        /// A null event counts as a left click in this stub, unlike Unity's Button, which reads the
        /// event's button and so throws on null.
        /// </summary>
        protected bool AcceptsClick(PointerEventData _eventData)
            => (_eventData == null || _eventData.button == PointerEventData.InputButton.Left) && IsActive() && IsInteractable();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (AcceptsClick(eventData)) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        public ToggleGroup group { get => m_Group; set => SetGroup(value, true); }

        protected override void OnEnable() { base.OnEnable(); SetGroup(m_Group, false); }
        protected override void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); base.OnDisable(); }

        private void SetGroup(ToggleGroup _group, bool _keep)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (_keep) m_Group = _group;
            if (_group == null || !IsActive()) return;
            _group.RegisterToggle(this);
            if (m_IsOn) _group.NotifyToggleOn(this);
        }

        private bool InActiveGroup => m_Group != null && m_Group.IsActive() && IsActive();

        // In an active group without allowSwitchOff the last toggle on stays on.
        private void Set(bool _value, bool _notify)
        {
            if (!_value && m_IsOn && InActiveGroup && !m_Group.allowSwitchOff && !m_Group.AnyOtherToggleOn(this)) _value = true;
            if (m_IsOn == _value) return;
            m_IsOn = _value;
            if (_value && InActiveGroup) m_Group.NotifyToggleOn(this, _notify);
            if (_notify) onValueChanged.Invoke(_value);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (AcceptsClick(eventData)) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;
        private readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        protected override void Start() { EnsureValidState(); base.Start(); }
        protected override void OnEnable() { EnsureValidState(); base.OnEnable(); }

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => toggles.Remove(toggle);

        // Switches every other toggle of the group off.
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
        internal bool AnyOtherToggleOn(Toggle _toggle) => toggles.Exists(t => t != _toggle && t.isOn);

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in toggles.ToArray())
            {
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
            m_AllowSwitchOff = old;
        }

        // Without allowSwitchOff one toggle is on; never more than one.
        private void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && toggles.Count != 0) toggles[0].isOn = true;
            Toggle first = toggles.Find(t => t.isOn);
            if (first != null) NotifyToggleOn(first);
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value { get => m_Value; set => Set(value, true); }

        private void Set(float _value, bool _notify)
        {
            _value = Mathf.Clamp(_value, m_MinValue, m_MaxValue);
            if (m_Value == _value) return;
            m_Value = _value;
            if (_notify) onValueChanged.Invoke(_value);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private float m_Value;
        public ScrollEvent onValueChanged = new ScrollEvent();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
