// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject (plain replacement for the engine; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;
        // Hooks for engine components that keep their own registry (Camera, Collider2D).
        internal virtual void OnAttach() { }
        internal virtual void OnDetach() { }

        /// <summary>
        /// Only these lookups exist here; Unity's Component also has GetComponents,
        /// GetComponentInParent, TryGetComponent, CompareTag and SendMessage.
        /// </summary>
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; if (!m_destroyed && !(m_go is null)) EngineHost.Activate(this); }
        }
        public bool isActiveAndEnabled => m_enabled && !m_destroyed && !(m_go is null) && m_go.activeInHierarchy && !m_go.m_transform.root.m_go.m_prefab;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_on, m_started;

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_destroyed || m_go is null || !m_go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_owner == this) routine.Stop(); }
        public void StopAllCoroutines() { foreach (var c in EngineHost.s_coroutines.ToArray()) if (c.m_owner == this) c.Stop(); }
        #endregion
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Serializer.NewInstance(type);
            Serializer.FillDefaults(so, 0);
            so.Created();
            return so;
        }
        // Awake and OnEnable as a created or loaded asset gets them.
        internal void Created()
        {
            EngineHost.s_assets.Add(this);
            EngineHost.Message(this, "Awake");
            EngineHost.Message(this, "OnEnable");
        }
    }
}
