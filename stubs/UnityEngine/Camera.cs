// Stand-in for Unity's Camera, Collider2D/BoxCollider2D and RectTransformUtility: orthographic projection onto Screen, point hits (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> s_all = new List<Camera>();
        internal override void OnAttach() => s_all.Add(this);
        internal override void OnDetach() => s_all.Remove(this);

        public bool orthographic { get; set; } = true; // projection is always orthographic here
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Read-only here and always the screen's width over height; Unity's Camera.aspect can also
        /// be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        // The enabled camera named "Main Camera" (or "MainCamera"), else the first enabled one.
        public static Camera main
        {
            // Chosen by name here, while Unity's Camera.main picks the first enabled camera tagged
            // MainCamera.
            get
            {
                Camera named = null, first = null;
                foreach (var c in s_all)
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (named is null && (c.name == "Main Camera" || c.name == "MainCamera")) named = c;
                    if (first is null) first = c;
                }
                return named is null ? first : named;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float h = orthographicSize;
            return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = orthographicSize;
            var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { Vector3 v = WorldToViewportPoint(position); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
    }

    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> s_all = new List<Collider2D>();
        internal override void OnAttach() => s_all.Add(this);
        internal override void OnDetach() => s_all.Remove(this);
        public Vector2 offset { get; set; }
        // The point in the collider's local space (offset removed).
        protected Vector2 Local(Vector2 _world) => (Vector2)transform.InverseTransformPoint(_world) - offset;
        public abstract bool OverlapPoint(Vector2 point);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override bool OverlapPoint(Vector2 point) { Vector2 p = Local(point); return Math.Abs(p.x) <= size.x / 2f && Math.Abs(p.y) <= size.y / 2f; }
    }

    public static class RectTransformUtility
    {
        // With no camera (screen-space overlay) world coordinates are screen pixels.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam is null || !cam ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
