// Stand-in for Unity's UnityEngine.EventSystems (handler interfaces, event data, EventSystem, UIBehaviour) (plain replacement for the engine; not Unity's code).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The EventSystem argument is ignored and selectedObject is a plain stored value, whereas
        /// Unity's BaseEventData reads and sets the selection through that EventSystem.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
        public GameObject selectedObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerClick { get; set; }
    }

    // Pointer events are delivered by the host (EngineHost.ClickUI); this keeps the current one.
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_current;
        public static EventSystem current { get => s_current ? s_current : null; set => s_current = value; }
        protected override void OnEnable() { base.OnEnable(); if (!s_current) s_current = this; }
        /// <summary>
        /// Disabling the current system leaves current null even if another system is enabled,
        /// whereas Unity falls back to the next enabled EventSystem.
        /// </summary>
        protected override void OnDisable() { base.OnDisable(); if (s_current == this) s_current = null; }
    }

    // Base of the UI components: overridable message methods (called by the stand-in's message dispatch).
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
