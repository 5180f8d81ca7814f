// Stand-in for Unity's UnityEngine Canvas, CanvasGroup and UnityEngine.UI CanvasScaler, ScrollRect (plain replacement for the engine; not Unity's code).
namespace UnityEngine
{
    // No drawing and no layout: a canvas only keeps its settings.
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private Camera m_Camera;
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
    }

    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] private Vector2 m_NormalizedPosition;
        public float horizontalNormalizedPosition { get => m_NormalizedPosition.x; set => m_NormalizedPosition.x = value; }
        public float verticalNormalizedPosition { get => m_NormalizedPosition.y; set => m_NormalizedPosition.y = value; }
    }
}
