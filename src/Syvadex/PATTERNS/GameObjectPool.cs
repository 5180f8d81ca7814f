using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Syvadex.PATTERNS
{
    /// <summary>
    /// Pools gameobjects, not only with components. Not abstract.
    /// </summary>
    public class GameObjectPool
    {
        private GameObject prototype;
        private GameObject poolParent;
        /// <summary>
        /// Free objects only; handed-out objects are not tracked.
        /// </summary>
        private readonly List<GameObject> poolGameObjects = new List<GameObject>();

        public GameObjectPool(GameObject _prototype = null, GameObject _poolParent = null)
        {
            // A null prototype yields an empty GameObject as the template.
            prototype = _prototype != null ? _prototype : new GameObject();
            poolParent = _poolParent != null ? _poolParent : new GameObject {name = "GameObjectPool"};
        }
        public GameObjectPool(int _ObjectsToPrepare, GameObject _prototype = null, GameObject _poolParent = null)
            : this(_prototype, _poolParent)
        {
            // Prepared objects stay under the pool parent only when one was supplied.
            bool _setParent = _poolParent != null;
            for (int i = 0; i < _ObjectsToPrepare; i++)
            {
                GameObject newGameObject = InstantiateGameObject(_setParent, _setParent ? _poolParent.transform : null);
                // Prepared objects are deactivated but not reparented.
                PutPoolGameObjectBack(newGameObject);
            }
        }
        
        /// <summary>
        /// If there are no items in pool creates new one, gets the first item, assigns it to supplied parent and removes it from pool itself for later use.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public GameObject GetPoolGameObject(Transform parent)
        {
            if (poolGameObjects.Count == 0)
            {
                return InstantiateGameObject(true, parent);
            }
            GameObject availableGameObject = poolGameObjects.First();
            // Always reparented, even to the current parent.
            availableGameObject.transform.SetParent(parent);
            poolGameObjects.Remove(availableGameObject);
            return availableGameObject;
        }
        
        /// <summary>
        /// If there are no items in pool creates new one, gets the first item and removes it from pool itself for later use.
        /// </summary>
        /// <returns></returns>
        public GameObject GetPoolGameObject()
        {
            if (poolGameObjects.Count == 0)
            {
                return InstantiateGameObject();
            }
            GameObject availableGameObject = poolGameObjects.First();
            poolGameObjects.Remove(availableGameObject);
            return availableGameObject;
        }

        private GameObject InstantiateGameObject(bool setParent = false, Transform _parent = null)
        {
            // Unlike ComponentPool, the clone keeps the prototype's active state.
            GameObject i = setParent ? Object.Instantiate(prototype, _parent) : Object.Instantiate(prototype);
            i.name = "PoolObject";
            return i;
        }

        /// <summary>
        /// Puts Gameobject back if optional parameters are met. Removes from parent if external script not puts gameobject in pool
        /// </summary>
        /// <param name="putBackGameObject"></param>
        /// <param name="_removeFromParent"></param>
        /// <param name="_deactivateGameobject"></param>
        public void PutPoolGameObjectBack(GameObject putBackGameObject, bool _removeFromParent = false, bool _deactivateGameobject = true)
        {
            // No null check here; a destroyed or null object fails on the transform access.
            if (_removeFromParent)
            {
                // The pool parent may have been destroyed with its scene; a new one is created
                // rather than failing.
                if (poolParent == null)
                {
                    poolParent = new GameObject {name = "GameObjectPool"};
                }
                putBackGameObject.transform.SetParent(poolParent.transform);
            }
            if (_deactivateGameobject && putBackGameObject.activeSelf)
            {
                putBackGameObject.SetActive(false);
            }
            // Repeated returns add duplicate entries.
            poolGameObjects.Add(putBackGameObject);
        }
    }
}
