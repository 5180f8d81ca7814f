/*
 * Recycles clones of a prototype GameObject through their T component instead of destroying them.
 * Every clone is made by InstantiateComponent and recorded in createdComponents, while
 * poolComponents holds only the free ones. GetPoolComponent takes the front free item, or makes a
 * new one when the list is empty; PutPoolComponentBack deactivates by default and appends to the
 * free list. The counted constructor fills the free list up front, and PutAllBack returns whatever
 * is still handed out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Syvadex.PATTERNS
{
    /// <summary>
    /// Component pool for any component. Not abstract.
    /// </summary>
    public class ComponentPool<T> where T : Component
    {
        private GameObject prototype;
        private GameObject poolParent;
        private readonly List<T> poolComponents = new List<T>();
        private readonly List<T> createdComponents = new List<T>();

        public ComponentPool(GameObject _prototype = null, GameObject _poolParent = null)
        {
            if (_prototype != null)
            {
                prototype = _prototype;
            }
            else
            {
                // Without a prototype, an empty GameObject carrying T serves as the template for
                // clones.
                prototype = new GameObject();
                prototype.AddComponent<T>();
            }

            poolParent = _poolParent != null ? _poolParent : new GameObject {name = "ComponentPool"};
        }

        public ComponentPool(
            int _ObjectsToPrepare, 
            GameObject _prototype = null,
            GameObject _poolParent = null,
            bool _deactivateGameobject = true)
            : this(_prototype, _poolParent)
        {
            // Prepared clones are created under the given parent, or at scene root when none was
            // given, and are then moved under poolParent by the put-back call.
            bool _setParent = _poolParent != null;
            for (int i = 0; i < _ObjectsToPrepare; i++)
            {
                T newComponent = InstantiateComponent(_setParent, _setParent ? _poolParent.transform : null);
                PutPoolComponentBack(newComponent, true, _deactivateGameobject);
            }
        }
        
        public T GetPoolComponent(Transform _parent)
        {
            if (poolComponents.Count == 0)
            {
                return InstantiateComponent(true, _parent);
            }
            // Reused components are not reactivated here; by default they stay inactive from the
            // put-back, so callers must activate them.
            T availableComponent = poolComponents.First();
            if (availableComponent.transform.parent != _parent)
            {
                availableComponent.transform.SetParent(_parent);
            }
            
            poolComponents.Remove(availableComponent);
            return availableComponent;
        }
        
        public T GetPoolComponent()
        {
            if (poolComponents.Count == 0)
            {
                return InstantiateComponent();
            }
            T availableComponent = poolComponents.First();
            poolComponents.Remove(availableComponent);
            return availableComponent;
        }

        private T InstantiateComponent(bool setParent = false, Transform _parent = null)
        {
            GameObject i = setParent ? Object.Instantiate(prototype, _parent) : Object.Instantiate(prototype);
            i.name = "PoolObject";
            // Fresh instances start active even if the prototype is inactive.
            i.SetActive(true);
            
            // A prototype lacking T still yields a component, since one is added.
            if (!i.TryGetComponent(out T component))
            {
                component = i.AddComponent<T>();
            }
            
            createdComponents.Add(component);
            
            return component;
        }

        public void PutPoolComponentBack(T putBackComponent, bool _removeFromParent = false, bool _deactivateGameobject = true)
        {
            // Null components are ignored rather than added to the free list.
            if (putBackComponent == null)
            {
                return;
            }
            
            if (_removeFromParent)
            {
                // Recreates the pool parent if it has been destroyed.
                if (poolParent == null)
                {
                    poolParent = new GameObject {name = "ComponentPool"};
                }
                putBackComponent.gameObject.transform.SetParent(poolParent.transform);
            }
            if (_deactivateGameobject && putBackComponent.gameObject.activeSelf)
            {
                putBackComponent.gameObject.SetActive(false);
            }
            poolComponents.Add(putBackComponent);
        }

        /// <summary>
        /// Returns every created component that is not already free, so none appears twice in the
        /// free list.
        /// </summary>
        public void PutAllBack(bool _removeFromParent = false, bool _deactivateGameobject = true)
        {
            // Example: with 5 created and 2 free, 3 are returned; the difference is turned into a
            // list before the loop adds to the free list.
            foreach (T toBePutBack in createdComponents.Except(poolComponents).ToList())
            {
                PutPoolComponentBack(toBePutBack, _removeFromParent, _deactivateGameobject);
            }
        }
    }
}
