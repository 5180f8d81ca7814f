using UnityEngine;

namespace Syvadex.PATTERNS
{
    /// <summary>
    /// If instance requested from before loaded it loads the prefab itself by prefixing class name with "Prefabs/Singletons/"
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class SingletonMonoBehavior<T> : MonoBehaviour where T : SingletonMonoBehavior<T>
    {
        /// <summary>
        /// Static per closed generic type, so each singleton type tracks shutdown separately.
        /// </summary>
        protected static bool gameIsClosing = false;
        protected bool initialized;

        /// <summary>
        /// Not used by Instance, which always loads "Prefabs/Singletons/" plus the type name.
        /// </summary>
        protected virtual string prefabPath => "";
        private static T instance;

        /// <summary>
        /// Set by OnDestroy and cleared by Init, so callers can tell a torn-down singleton from one
        /// never made.
        /// </summary>
        public static bool wasDestroyed;
        public static T Instance
        {
            get
            {
                // Returns null during quit so destroy handlers cannot recreate the singleton.
                if (gameIsClosing)
                    return null;

               // If the instance is null, we try to find it in the scene or create a new one
                if (instance == null)
                {
                    // A scene instance is used first; that path does not call Init, which then
                    // runs from Start.
                    instance = FindObjectOfType<T>();

                    if (instance == null)
                    {
                        Debug.Log("Not found create " + typeof(T).Name);
                        // The prefab must be named exactly as the type; a missing resource leaves
                        // _GO null and throws on the next line.
                        GameObject _GO = Object.Instantiate(Resources.Load("Prefabs/Singletons/" + typeof(T).Name)) as GameObject;
                        _GO.name = typeof(T).Name;
                        instance = _GO.GetComponent<T>();
                    
                    // Init runs here only for prefab-loaded instances so it is ready before Start.
                    if (!instance.initialized)
                        {
                            instance.Init();
                        }
                    }
                }

                return instance; 
            }
        }

       private void OnDestroy()
        {
            initialized = false;
            // Lets the next Instance access find or load a fresh object.
            instance = null;
            wasDestroyed = true;
        }

        private void OnApplicationQuit()
        {
            gameIsClosing = true;
        }
        private void Start()
        {
            // Guards against running Init twice when Instance already ran it.
            if (!initialized)
            {
                Init();
            }
        }

        /// <summary>
        /// Overrides must call base or initialized stays false and Init runs again.
        /// </summary>
        protected virtual void Init()
        {
            wasDestroyed = false;
            initialized = true;
        }
    }
}
