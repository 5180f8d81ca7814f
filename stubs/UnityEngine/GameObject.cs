// Stand-in for Unity's UnityEngine.GameObject (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_prefab;   // root of a prefab: kept out of the scene, gets no messages
        internal bool m_dormant;  // being built by Instantiate: no messages yet
        internal bool m_ddol;     // root marked DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        internal GameObject(string _name, bool _dormant, bool _rect)
        {
            m_name = _name;
            m_dormant = _dormant || EngineHost.s_loading > 0;
            if (EngineHost.s_loading > 0) EngineHost.s_built.Add(this);
            m_transform = _rect ? new RectTransform() : new Transform();
            m_transform.m_go = this;
            m_components.Add(m_transform);
            EngineHost.s_objects.Add(this);
        }

        public Transform transform => m_transform;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed) return false;
                for (Transform t = m_transform; !(t is null); t = t.m_parent)
                    if (!t.m_go.m_activeSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            EngineHost.Activate(this);
        }

        #region Components
        internal void Attach(Component _c)
        {
            _c.m_go = this;
            m_components.Add(_c);
            EngineHost.Register(_c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (m_destroyed) return null;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && !req.IsAbstract && GetComponent(req) is null) AddComponent(req);
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(m_transform is RectTransform)) m_transform.ReplaceWith(new RectTransform());
                return m_transform;
            }
            var c = (Component)Serializer.NewInstance(componentType);
            Serializer.FillDefaults(c, 0);
            Attach(c);
            EngineHost.Activate(c);
            return c;
        }

        private IEnumerable<Component> Live => m_components.Where(c => !c.m_destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            Subtree(includeInactive).SelectMany(g => g.Live).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Subtree(includeInactive).SelectMany(g => g.Live).OfType<T>().ToArray();

        // Depth first, self first; inactive objects (and what is under them) only when asked.
        private IEnumerable<GameObject> Subtree(bool _includeInactive)
        {
            if (m_destroyed || (!_includeInactive && !activeInHierarchy)) yield break;
            yield return this;
            foreach (var child in m_transform.m_children.ToList())
                foreach (var g in child.m_go.Subtree(_includeInactive)) yield return g;
        }
        #endregion
    }
}
