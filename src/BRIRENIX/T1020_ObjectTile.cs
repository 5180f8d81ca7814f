/*
 * Asset type for object tiles, holding per-object settings such as the endpoint type, capability
 * flags, the default dispatch rate and prefabs. When the tilemap asks for tile data during play,
 * it picks the normal or the inactive sprite from the runtime instance registered at that cell.
 * CreateInstance builds that runtime instance, so each placed object tile gets its own identity
 * and state.
 */
using System;
using Syvadex.i18n;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [CreateAssetMenu(fileName = "tile_Object", menuName = "BRIRENIX/Tiles/Object Tile", order = 0)]
    public class T1020_ObjectTile : T1001_PopUpTile
    {
        public ASyvadexTranslationIdentifier i18n_NameID;
        public EndpointType endpointType;

        public int animationPriority;

        public bool UsesEncryptedConnection;
        public bool NeedsConfiguration;
        public bool IsConfigurable;
        public bool IsTLSCapable;
        public bool WirelessConnectionOnly;
        public bool CanSendPackages;
        public bool CanRecievePackages;
        /// <summary>
        /// FormerlySerializedAs lets assets saved with the old field name still load their value
        /// into this field.
        /// </summary>
        [FormerlySerializedAs("ShowTLSDialog")]
        public bool ShowEncryptionDialog;
        public DispatchRate defaultDispatchRate;
        public bool collectedDispatch;
        
        public GameObject connectionSecurityPrefab;
        public GameObject connectionSecurityKeyPrefab;
        public GameObject securityChipPrefab;

        /// <summary>
        /// Both flags default to true for newly created assets.
        /// </summary>
        public bool CanConnectWhenInactive = true;
        public bool isActiveAtStart = true;
        
        public T1000_BaseTile ActiveDecorationTile;
        public T1000_BaseTile InactiveDecorationTile;
        
        public Sprite inactiveSprite;

        /// <summary>
        /// Uses inactiveSprite only in play mode, when the registry exists, an instance is found at
        /// this cell, inactiveSprite is set and that instance is not active. Every other case,
        /// including edit mode, falls back to the tile's own sprite.
        /// </summary>
        public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
        {
            base.GetTileData(position, tilemap, ref tileData);
            if (Application.isPlaying && M1010_ObjectTileInstances.instance != null)
            {
                var objectInstance = M1010_ObjectTileInstances.instance.GetObjectInstance(position);
                if (objectInstance != null && inactiveSprite != null && !objectInstance.IsActive)
                {
                    tileData.sprite = inactiveSprite;
                }
                else
                {
                    tileData.sprite = sprite;
                }
            }
            else
            {
                tileData.sprite = sprite;
            }
        }

        /// <summary>
        /// Each call makes a new Guid, so two instances of the same cell are still distinct. The
        /// name is built from the cell's x and y only, so cell (3,-2,0) gives "3,-2". The world
        /// position comes from the given tilemap's CellToWorld. This method is virtual so
        /// subclasses can return their own instance types.
        /// </summary>
        public virtual T2020_ObjectTileInstance CreateInstance(Vector3Int _localPlace, Tilemap _map)
        {
            return new T2020_ObjectTileInstance(Guid.NewGuid(), _localPlace,_map.CellToWorld(_localPlace), 
                _localPlace.x + "," + _localPlace.y, defaultDispatchRate, this);
        }
    }
}
