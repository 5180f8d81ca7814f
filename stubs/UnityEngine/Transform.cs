// Stand-in for Unity's UnityEngine.Transform and RectTransform: hierarchy and local/world placement, no layout engine (plain replacement for the engine; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        #region Hierarchy
        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (!(t.m_parent is null)) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, whereas Unity
        /// throws a UnityException saying the transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(m_children).GetEnumerator();
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineHost.Activate(m_go);
        }
        private static float Div(float a, float b) => b == 0 ? a : a / b;
        internal void SetParentRaw(Transform _p)
        {
            m_parent?.m_children.Remove(this);
            m_parent = _p is null || _p.m_destroyed ? null : _p;
            m_parent?.m_children.Add(this);
        }
        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place, since only parented transforms are
            // reordered here. Unity also reorders root objects within their scene.
            if (m_parent is null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Clamp(index, 0, m_parent.m_children.Count), this);
        }
        // Finds a direct child by name, or a path "a/b/c" below this transform.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_children) if (c.m_go.m_name == part && !c.m_destroyed) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }
        // The RectTransform takes this Transform's place (same object, parent, children and placement).
        internal void ReplaceWith(Transform _n)
        {
            _n.m_go = m_go;
            _n.m_localPosition = m_localPosition; _n.m_localRotation = m_localRotation; _n.m_localScale = m_localScale;
            _n.m_parent = m_parent;
            if (!(m_parent is null)) m_parent.m_children[m_parent.m_children.IndexOf(this)] = _n;
            foreach (var c in m_children) { c.m_parent = _n; _n.m_children.Add(c); }
            m_children.Clear();
            m_go.m_components[m_go.m_components.IndexOf(this)] = _n;
            m_go.m_transform = _n;
            m_destroyed = true;
        }
        #endregion

        #region Placement
        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        public Vector3 position
        {
            get => m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent is null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
            return m_parent is null ? local : m_parent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = m_parent is null ? p : m_parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }
        #endregion
    }

    public sealed class RectTransform : Transform
    {
        private Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_sizeDelta = new Vector2(100, 100);

        internal void CopyRect(RectTransform _o) { m_anchorMin = _o.m_anchorMin; m_anchorMax = _o.m_anchorMax; m_pivot = _o.m_pivot; m_sizeDelta = _o.m_sizeDelta; }

        private Rect ParentRect => m_parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
        // Point in the parent's space from which anchoredPosition is measured.
        private Vector2 AnchorReference { get { Rect r = ParentRect; Vector2 a = m_anchorMin + Vector2.Scale(m_anchorMax - m_anchorMin, m_pivot); return r.position + Vector2.Scale(r.size, a); } }

        public Vector2 pivot { get => m_pivot; set => SetKeepingAnchored(() => m_pivot = value); }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        public Vector2 anchoredPosition
        {
            get => (Vector2)m_localPosition - AnchorReference;
            set { Vector2 p = value + AnchorReference; m_localPosition = new Vector3(p.x, p.y, m_localPosition.z); }
        }
        private void SetKeepingAnchored(Action _set) { Vector2 a = anchoredPosition; _set(); anchoredPosition = a; }

        // The rectangle in local space: size from sizeDelta plus the stretched part of the parent, placed around the pivot.
        public Rect rect
        {
            get
            {
                Vector2 size = m_sizeDelta + Vector2.Scale(ParentRect.size, m_anchorMax - m_anchorMin);
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }
        // Corners in world space: bottom left, top left, top right, bottom right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null array or one with fewer than four slots throws here. Unity logs an error and
            // returns without filling anything.
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
