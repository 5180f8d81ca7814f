// Host-facing driver of the Unity stand-in: object registry, messages, frame loop, scenes, clicks (no Unity counterpart; for the example and tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> s_pendingDestroy = new List<(Object, float)>();
        internal static readonly List<ScriptableObject> s_assets = new List<ScriptableObject>();
        internal static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        internal static string s_pendingScene;
        internal static int s_loading;
        internal static readonly List<GameObject> s_built = new List<GameObject>();
        private static GameObject s_selected;
        private static string s_dataPath;

        #region Host API
        public static float FrameStep { get; set; } = 0.02f;
        public static bool QuitRequested { get; internal set; }
        public static Exception LastException { get; internal set; }
        // Application.persistentDataPath: a folder that exists, as Unity's does.
        public static string PersistentDataPath
        {
            get { if (s_dataPath == null) s_dataPath = NewTempDir(); return s_dataPath; }
            set { Directory.CreateDirectory(value); s_dataPath = value; }
        }
        // Application.streamingAssetsPath: the output's StreamingAssets folder unless the host points it elsewhere.
        public static string StreamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        private static string NewTempDir() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "enginehost-" + Guid.NewGuid().ToString("N"))).FullName;

        // Fresh world: every object destroyed (OnDisable/OnDestroy sent), registries, time, input and screen back to defaults.
        public static void Reset()
        {
            s_pendingScene = null;
            s_pendingDestroy.Clear();
            foreach (var g in s_objects.Where(g => !g.m_destroyed && g.m_transform.m_parent is null).ToList()) DestroyNow(g);
            foreach (var a in s_assets.ToList()) DestroyNow(a);
            s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_assets.Clear(); s_scenes.Clear();
            Camera.s_all.Clear(); Collider2D.s_all.Clear(); Resources.s_assets.Clear();
            Time.Reset(); Input.Reset(); Screen.Reset(); SceneManager.Reset(); PlayerPrefs.Reset();
            EventSystem.current = null;
            QuitRequested = false; LastException = null; FrameStep = 0.02f;
            s_loading = 0; s_built.Clear(); s_selected = null;
            s_dataPath = NewTempDir();
        }

        public static void RegisterScene(string _name, Action _build)
        {
            int i = s_scenes.FindIndex(p => p.Key == _name);
            if (i >= 0) s_scenes[i] = new KeyValuePair<string, Action>(_name, _build);
            else s_scenes.Add(new KeyValuePair<string, Action>(_name, _build));
        }

        // Runs a builder as a scene load does: objects get Awake/OnEnable only after it returns (fields already set).
        public static void Build(Action _build)
        {
            s_loading++;
            try { _build(); }
            finally { s_loading--; }
            if (s_loading > 0) return;
            var built = s_built.ToList();
            s_built.Clear();
            foreach (var g in built) g.m_dormant = false;
            foreach (var g in built) Activate(g);
        }

        // A GameObject kept out of the scene (a prefab asset, or a child of one): no messages; Instantiate clones it into the scene.
        public static GameObject MakePrefab(string _name, GameObject _parent = null)
        {
            var g = new GameObject(_name);
            if (_parent is null) g.m_prefab = true; else g.m_transform.SetParentRaw(_parent.m_transform);
            return g;
        }

        public static void AddResource(string _path, Object _asset) => Resources.s_assets[_path] = _asset;

        public static IEnumerable<GameObject> AllGameObjects() => LiveObjects().Where(g => !InPrefab(g)).ToList();

        // Steps frames for that many unscaled seconds (so it also passes while timeScale is 0).
        public static void RunSeconds(float _seconds) => Step(Math.Max(1, (int)Math.Ceiling(_seconds / FrameStep - 1e-4)));

        // One frame: Start for new behaviours, Update, coroutines, LateUpdate, end-of-frame coroutines, destroys, scene load.
        public static void Step(int _frames = 1)
        {
            // Unlike Unity's player loop, no FixedUpdate or OnGUI is sent and nothing is rendered,
            // and delayed destroys run after the end-of-frame coroutines rather than before them.
            for (int i = 0; i < _frames; i++)
            {
                Time.Advance(FrameStep);
                s_behaviours.RemoveAll(b => b.m_destroyed);
                var snap = s_behaviours.ToArray();
                foreach (var b in snap) if (b.m_on && !b.m_started) { b.m_started = true; Message(b, "Start"); }
                foreach (var b in snap) if (b.m_on && b.m_started) Message(b, "Update");
                RunCoroutines(false);
                foreach (var b in snap) if (b.m_on && b.m_started) Message(b, "LateUpdate");
                RunCoroutines(true);
                for (int k = 0; k < 10; k++)
                {
                    var due = s_pendingDestroy.Where(p => p.time <= Time.time + 1e-5f).ToList();
                    if (due.Count == 0) break;
                    s_pendingDestroy.RemoveAll(p => p.time <= Time.time + 1e-5f);
                    foreach (var d in due) if (d.obj) DestroyNow(d.obj);
                }
                if (s_pendingScene != null) { string scene = s_pendingScene; s_pendingScene = null; SceneManager.DoLoad(scene); }
                s_objects.RemoveAll(g => g.m_destroyed);
                Input.Clear();
            }
        }

        // A mouse click at a world point: Input state for one frame, OnMouseDown on objects whose enabled 2D collider holds the point.
        public static bool ClickWorld(Vector3 _worldPoint)
        {
            Camera cam = Camera.main;
            Input.Click(cam ? cam.WorldToScreenPoint(_worldPoint) : _worldPoint);
            // Every enabled 2D collider that holds the point counts, and all their objects get
            // OnMouseDown; Unity sends it only to the object that the camera's ray hits.
            var hits = Collider2D.s_all.Where(c => c.isActiveAndEnabled && IsLive(c.m_go) && c.OverlapPoint(_worldPoint)).Select(c => c.m_go).Distinct().ToList();
            foreach (var g in hits)
                foreach (var b in g.m_components.OfType<MonoBehaviour>().ToList()) if (b.m_on) Message(b, "OnMouseDown");
            Step();
            return hits.Count > 0;
        }

        // A click on the active UI object with that name: pointer down (and selection), up and click, bubbling to parents as Unity's event system does.
        public static bool ClickUI(string _name)
        {
            // The target is found by name, taking the last live match, with no raycast, so UI
            // drawn on top does not block the click as it would in Unity.
            GameObject target = FindActive(_name);
            if (target is null) return false;
            Camera cam = Camera.main;
            Vector3 screen = target.m_transform is RectTransform || !cam ? target.m_transform.position : cam.WorldToScreenPoint(target.m_transform.position);
            Input.Click(screen);
            var data = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left, position = screen, pressPosition = screen, clickCount = 1,
                pointerEnter = target, rawPointerPress = target
            };
            GameObject down = Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Select(Handler<ISelectHandler>(target));
            GameObject click = Handler<IPointerClickHandler>(target);
            data.pointerPress = down is null ? click : down;
            Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            if (!(click is null)) { data.pointerClick = click; Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data)); }
            Step();
            return !(click is null) || !(down is null);
        }

        // Types into the input field (TMPro.TMP_InputField or UI.InputField) on the active object with that name; its text setter raises onValueChanged.
        public static bool TypeText(string _name, string _text)
        {
            GameObject target = FindActive(_name);
            if (target is null) return false;
            Component field = target.m_components.FirstOrDefault(c => !c.m_destroyed && IsInputField(c.GetType()));
            if (field is null) return false;
            Select(target);
            field.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public)?.SetValue(field, _text);
            Step();
            return true;
        }
        private static bool IsInputField(Type _t)
        {
            for (; _t != null; _t = _t.BaseType) if (_t.FullName == "TMPro.TMP_InputField" || _t.FullName == "UnityEngine.UI.InputField") return true;
            return false;
        }
        #endregion

        #region Registry
        internal static IEnumerable<GameObject> LiveObjects() => s_objects.Where(g => !g.m_destroyed);
        private static bool InPrefab(GameObject _g) => _g.m_transform.root.m_go.m_prefab;
        private static GameObject FindActive(string _name) => LiveObjects().LastOrDefault(g => g.m_name == _name && IsLive(g));

        internal static IEnumerable<Object> FindAll(Type _type, bool _includeInactive)
        {
            foreach (var g in LiveObjects().ToList())
            {
                if (InPrefab(g) || (!_includeInactive && !g.activeInHierarchy)) continue;
                if (_type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.m_components) if (!c.m_destroyed && _type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var a in s_assets.ToList()) if (!a.m_destroyed && _type.IsInstanceOfType(a)) yield return a;
        }

        internal static void Register(Component _c)
        {
            _c.OnAttach();
            if (_c is MonoBehaviour b) s_behaviours.Add(b);
        }
        #endregion

        #region Activation and destruction
        // Gets messages: active in the hierarchy, in the scene (not a prefab), not being built (Instantiate, EngineHost.Build).
        internal static bool IsLive(GameObject _g)
        {
            if (_g.m_destroyed) return false;
            for (Transform t = _g.m_transform; !(t is null); t = t.m_parent)
                if (!t.m_go.m_activeSelf || t.m_go.m_prefab || t.m_go.m_dormant) return false;
            return true;
        }

        internal static void Activate(GameObject _g)
        {
            if (_g.m_destroyed) return;
            foreach (var c in _g.m_components.ToArray()) Activate(c);
            foreach (var t in _g.m_transform.m_children.ToArray()) Activate(t.m_go);
        }

        // Awake once when first live, OnEnable/OnDisable on each change of live-and-enabled; coroutines end when the object goes inactive.
        internal static void Activate(Component _c)
        {
            if (!(_c is MonoBehaviour b) || b.m_destroyed) return;
            bool live = IsLive(b.m_go);
            if (live && !b.m_awoken)
            {
                b.m_awoken = true;
                Message(b, "Awake");
                live = !b.m_destroyed && IsLive(b.m_go);
            }
            bool want = live && b.m_enabled;
            if (want && !b.m_on) { b.m_on = true; Message(b, "OnEnable"); }
            else if (!want && b.m_on) { b.m_on = false; Message(b, "OnDisable"); }
            if (!b.m_go.activeInHierarchy) b.StopAllCoroutines();
        }

        // Destroys now: OnDisable for all, then OnDestroy for all that had awoken, children included.
        internal static void DestroyNow(Object _o)
        {
            if (_o is null || _o.m_destroyed) return;
            if (_o is GameObject g)
            {
                var all = new List<GameObject>();
                void Collect(GameObject x) { all.Add(x); foreach (var t in x.m_transform.m_children) Collect(t.m_go); }
                Collect(g);
                var comps = all.SelectMany(x => x.m_components).ToList();
                foreach (var b in comps.OfType<MonoBehaviour>()) if (b.m_on) { b.m_on = false; Message(b, "OnDisable"); }
                foreach (var b in comps.OfType<MonoBehaviour>()) if (b.m_awoken && !b.m_destroyed) Message(b, "OnDestroy");
                foreach (var c in comps) Detach(c);
                foreach (var x in all) x.m_destroyed = true;
                g.m_transform.m_parent?.m_children.Remove(g.m_transform);
                if (all.Contains(s_selected)) s_selected = null;
            }
            else if (_o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (c is MonoBehaviour b)
                {
                    if (b.m_on) { b.m_on = false; Message(b, "OnDisable"); }
                    if (b.m_awoken) Message(b, "OnDestroy");
                }
                Detach(c);
                c.m_go?.m_components.Remove(c);
            }
            else if (_o is ScriptableObject so)
            {
                Message(so, "OnDisable");
                Message(so, "OnDestroy");
                so.m_destroyed = true;
                s_assets.Remove(so);
            }
            else _o.m_destroyed = true;
        }
        private static void Detach(Component _c)
        {
            if (_c.m_destroyed) return;
            _c.m_destroyed = true;
            _c.OnDetach();
            if (_c is MonoBehaviour b) b.StopAllCoroutines();
        }

        private static void RunCoroutines(bool _endOfFrame)
        {
            foreach (var c in s_coroutines.ToArray()) if (c.Ready(_endOfFrame)) c.Advance();
        }
        #endregion

        #region Messages
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        // The most derived parameterless method of that name, private ones included (cached per type).
        private static MethodInfo FindMethod(Type _t, string _name)
        {
            var key = (_t, _name);
            lock (s_methods)
            {
                if (s_methods.TryGetValue(key, out var m)) return m;
                // Only parameterless methods match, so a message method that Unity would call with
                // an argument is not found here.
                for (Type t = _t; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == _name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
                return s_methods[key] = m;
            }
        }

        internal static void Message(Object _target, string _name)
        {
            var m = FindMethod(_target.GetType(), _name);
            if (m != null) Call(_target, m);
        }

        // Calls a message; an exception is logged and the frame goes on, as in Unity.
        private static void Call(object _target, MethodInfo _m)
        {
            // The return value is dropped, so a Start or other message written to return
            // IEnumerator is called but not run as a coroutine, unlike in Unity.
            try { _m.Invoke(_target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void SendToAll(string _name)
        {
            foreach (var b in s_behaviours.ToArray()) if (b.m_awoken && !b.m_destroyed) Message(b, _name);
        }
        #endregion

        #region Event system
        private static bool ShouldSend(Component _c) => !_c.m_destroyed && (!(_c is Behaviour b) || b.isActiveAndEnabled);

        // The nearest object from _g upwards with an active handler of that kind.
        private static GameObject Handler<T>(GameObject _g)
        {
            for (Transform t = _g?.m_transform; !(t is null); t = t.m_parent)
                if (t.m_go.m_components.Any(c => c is T && ShouldSend(c))) return t.m_go;
            return null;
        }

        private static GameObject Execute<T>(GameObject _g, Action<T> _call)
        {
            GameObject h = Handler<T>(_g);
            if (h is null) return null;
            foreach (var c in h.m_components.ToList())
                if (c is T handler && ShouldSend(c))
                {
                    try { _call(handler); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            return h;
        }

        internal static void Select(GameObject _g)
        {
            if (ReferenceEquals(_g, s_selected)) return;
            GameObject prev = s_selected;
            s_selected = _g;
            var data = new BaseEventData(EventSystem.current) { selectedObject = _g };
            if (prev) Execute<IDeselectHandler>(prev, h => h.OnDeselect(data));
            if (_g) Execute<ISelectHandler>(_g, h => h.OnSelect(data));
        }
        #endregion
    }
}
