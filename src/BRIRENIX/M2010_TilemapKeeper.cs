/*
 * Singleton that hands out a fixed position tilemap plus the layer tilemaps of whichever
 * sub-tilemap is currently active. The active one is the first entry in subTilemaps whose
 * component is active and enabled, so switching maps means enabling a different entry. Every layer
 * getter returns null when no entry is active, and the reset event clears the connection layer of
 * the active entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M2010_TilemapKeeper : MonoBehaviour
    {
        /// <summary>
        /// Used for all world-to-cell and cell-to-world conversions; unlike the layer getters, it
        /// does not change with the active sub-tilemap.
        /// </summary>
        public Tilemap PositionTilemap;
    
        public List<M2020_SubTilemap> subTilemaps = new List<M2020_SubTilemap>();
    
        public static M2010_TilemapKeeper instance;
    
        void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        /// <summary>
        /// The first instance becomes the static; a duplicate logs, destroys its own GameObject and
        /// returns.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
                instance = this;
            else if (instance != this)
            {
                Debug.Log("Double Singleton - destroy "+gameObject.name);
                Destroy(gameObject);
                return;
            }
        }
    
        void OnEnable()
        {
            E1010_Events.Reset.Register(ClearConnections);
        }

        void OnDisable()
        {
            E1010_Events.Reset.Unregister(ClearConnections);
        }

        public List<Tilemap> GetTilemaps()
        {
            // List order comes from the sub-tilemap: object, connection, base, decoration.
            return GetCurrentSubTilemap()?.GetTilemaps();
        }
    
        public Tilemap GetBaseTilemap()
        {
            return GetCurrentSubTilemap()?.GetBaseTilemap();
        }
    
        public Tilemap GetObjectTilemap()
        {
            return GetCurrentSubTilemap()?.GetObjectTilemap();
        }

        public Tilemap GetConnectionTilemap()
        {
            return GetCurrentSubTilemap()?.GetConnectionTilemap();
        }

        public void ClearConnections()
        {
            GetCurrentSubTilemap()?.ClearConnections();
        }

        public Tilemap GetDecorationTilemap()
        {
            return GetCurrentSubTilemap()?.GetDecorationTilemap();
        }
    
        /// <summary>
        /// Reads through the static, so it needs a keeper that has already run Awake.
        /// </summary>
        public static Tilemap GetPositionTilemap()
        {
            return instance.PositionTilemap;
        }
    
        /// <summary>
        /// List order decides which entry wins when several are enabled at once.
        /// </summary>
        public M2020_SubTilemap GetCurrentSubTilemap()
        {
            foreach (var subTilemap in subTilemaps)
            {
                if(subTilemap.isActiveAndEnabled)
                    return subTilemap;
            }

            return null;
        }
    }
}
