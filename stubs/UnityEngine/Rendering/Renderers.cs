// Stand-in for Unity's Renderer, SpriteRenderer, LineRenderer, Material, Sprite and Texture2D (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Nothing is drawn: renderers keep what they were given.
    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_SortingOrder;
        private bool ownMaterial;

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        // As in Unity, reading it gives this renderer its own copy of the material.
        public Material material
        {
            get
            {
                if (!ownMaterial) { m_Material = new Material(m_Material); ownMaterial = true; }
                return m_Material;
            }
            set { m_Material = value; ownMaterial = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];
        [SerializeField] private float m_WidthMultiplier = 1f;
        [SerializeField] private Gradient m_ColorGradient = new Gradient();

        public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
        public float widthMultiplier { get => m_WidthMultiplier; set => m_WidthMultiplier = value; }
        public Gradient colorGradient { get => m_ColorGradient; set => m_ColorGradient = value; }

        // Takes at most positionCount points; positionCount is not changed.
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
    }

    // Shader properties kept by name.
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        /// <summary>
        /// Only the size is kept here and no pixel data is allocated, unlike Unity's Texture2D,
        /// whose constructor creates a texture holding width by height pixels.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    // A plain asset: a texture region and a pivot.
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        private Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot };
    }
}
