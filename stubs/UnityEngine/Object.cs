// Stand-in for Unity's UnityEngine.Object: fake null, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        internal readonly int m_id = ++s_nextId;
        internal bool m_destroyed;
        internal string m_name = "";

        public string name
        {
            get => this is Component c && !(c.m_go is null) ? c.m_go.m_name : m_name;
            set { if (this is Component c && !(c.m_go is null)) c.m_go.m_name = value; else m_name = value; }
        }
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object _o) => _o is Object o ? this == o : _o is null && m_destroyed;
        public override int GetHashCode() => m_id;

        // Unity's "fake null": a destroyed object compares equal to null and is false as a bool.
        private static bool IsNull(Object _o) => _o is null || _o.m_destroyed;
        public static bool operator ==(Object _a, Object _b) { bool an = IsNull(_a), bn = IsNull(_b); return an || bn ? an && bn : ReferenceEquals(_a, _b); }
        public static bool operator !=(Object _a, Object _b) => !(_a == _b);
        public static implicit operator bool(Object _o) => !IsNull(_o);

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Clone(original, parent, instantiateInWorldSpace, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

        private static Object Clone(Object _original, Transform _parent, bool _worldStays, Vector3? _pos, Quaternion? _rot)
        {
            if (IsNull(_original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            if (_original is GameObject || _original is Component)
            {
                GameObject srcGo = _original is GameObject g ? g : ((Component)_original).m_go;
                GameObject copy = CloneHierarchy(srcGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) Serializer.CopyFields(sc, pair.Value, map);
                Transform t = copy.m_transform, st = srcGo.m_transform;
                if (_pos.HasValue)
                {
                    if (!(_parent is null)) t.SetParentRaw(_parent);
                    t.position = _pos.Value; t.rotation = _rot.Value;
                }
                else if (!(_parent is null) && _worldStays)
                {
                    t.SetParentRaw(_parent);
                    t.position = st.position; t.rotation = st.rotation;
                }
                else
                {
                    if (!(_parent is null)) t.SetParentRaw(_parent);
                    t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation;
                }
                foreach (var o in map.Values) if (o is GameObject cg) cg.m_dormant = EngineHost.s_loading > 0;
                EngineHost.Activate(copy);
                return map[_original];
            }
            // Assets (ScriptableObject and other engine objects): a new instance with the serialized state.
            Object clone = Serializer.NewInstance(_original.GetType());
            clone.m_name = _original.m_name + "(Clone)";
            Serializer.CopyFields(_original, clone, map);
            if (clone is ScriptableObject so) so.Created();
            return clone;
        }

        private static GameObject CloneHierarchy(GameObject _src, Dictionary<Object, Object> _map)
        {
            var go = new GameObject(_src.m_name, true, _src.m_transform is RectTransform);
            if (_map.Count == 0) go.m_name += "(Clone)";
            go.m_activeSelf = _src.m_activeSelf;
            _map[_src] = go; _map[_src.m_transform] = go.m_transform;
            Transform st = _src.m_transform, t = go.m_transform;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            if (st is RectTransform sr) ((RectTransform)t).CopyRect(sr);
            foreach (var c in _src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Serializer.NewInstance(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                go.Attach(nc);
                _map[c] = nc;
            }
            foreach (var child in st.m_children.ToList())
            {
                if (child.m_go.m_destroyed) continue;
                CloneHierarchy(child.m_go, _map).m_transform.SetParentRaw(t);
            }
            return go;
        }
        #endregion

        #region Destroy and find
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.s_pendingDestroy.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject g ? g : target is Component c ? c.m_go : null;
            if (IsNull(go)) return;
            // A child passed in marks its root here, whereas Unity accepts only root objects and
            // gives a warning for a child.
            go.m_transform.root.m_go.m_ddol = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => EngineHost.FindAll(type, false).FirstOrDefault();
        #endregion
    }
}
