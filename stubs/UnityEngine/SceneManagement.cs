// Stand-in for Unity's UnityEngine.SceneManagement (Scene, SceneManager, LoadSceneMode) (plain replacement for the engine; not Unity's code).
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool Equals(Scene o) => m_handle == o.m_handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => m_handle;
    }

    // Scenes are the builders registered with EngineHost.RegisterScene; a load happens at the end of the current frame.
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static Scene s_active = new Scene { m_handle = 1, name = "", buildIndex = -1 };
        private static int s_nextHandle = 1;

        public static void LoadScene(string sceneName)
        {
            if (EngineHost.s_scenes.FindIndex(p => p.Key == sceneName) < 0)
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been registered (EngineHost.RegisterScene).");
            else EngineHost.s_pendingScene = sceneName;
        }

        // Removes the scene's objects (not DontDestroyOnLoad ones, not prefabs), builds the new one, then raises sceneLoaded.
        internal static void DoLoad(string _name)
        {
            int index = EngineHost.s_scenes.FindIndex(p => p.Key == _name);
            foreach (var g in EngineHost.LiveObjects().Where(g => g.m_transform.m_parent is null && !g.m_ddol && !g.m_prefab).ToList()) EngineHost.DestroyNow(g);
            s_active = new Scene { m_handle = ++s_nextHandle, name = _name, buildIndex = index };
            EngineHost.Build(EngineHost.s_scenes[index].Value);
            sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            s_active = new Scene { m_handle = ++s_nextHandle, name = "", buildIndex = -1 };
        }
    }
}
