/*
 * Runtime state for one placed object tile: its identity, the asset it came from, an active flag,
 * links to other instances and the SMGW among them. Any change of activation is mirrored on the
 * tilemaps: the object cell is refreshed and the decoration tile is swapped. The base constructor
 * registers Configure on the SMGW configured event, so tiles that need configuration switch on
 * when that event fires. The package methods here are defaults that subclasses override.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX
{
    public class T2020_ObjectTileInstance : T2000_BaseTileInstance
    {
        public Guid guid = Guid.Empty;

        // Package Settings
        public DispatchRate packageDispatchRate;

        public T1020_ObjectTile tile;

        public List<T2020_ObjectTileInstance> connectedTiles = new List<T2020_ObjectTileInstance>();

        public bool isActive;

        public T2022_SMGWTileInstance connectedSMGW;

        public T2020_ObjectTileInstance(Guid guid, Vector3Int localPlace, Vector3 worldLocation, string name, DispatchRate packageDispatchRate, T1020_ObjectTile tile)
        {
            this.guid = guid;
            LocalPlace = localPlace;
            WorldLocation = worldLocation;
            Name = name;
            this.packageDispatchRate = packageDispatchRate;
            this.tile = tile;

            // Runs after the base constructor has already registered for events.
            // M2010_TilemapKeeper.instance must exist at this point, because SetActive writes to
            // its tilemaps.
            SetActive(tile.isActiveAtStart);
        }

        public bool IsActive
        {
            get => isActive;
            private set => isActive = value;
        }

        protected override void RegisterEvents()
        {
            E1010_Events.OnSMGWConfigurated.Register(Configure);
        }

        protected override void UnregisterEvents()
        {
            E1010_Events.OnSMGWConfigurated.Unregister(Configure);
        }

        /// <summary>
        /// Only ever switches a tile on; tiles without NeedsConfiguration keep their current state.
        /// </summary>
        protected virtual void Configure()
        {
            if (tile.NeedsConfiguration)
            {
                SetActive(true);
            }
        }

        public virtual bool HasData()
        {
            return true;
        }

        public virtual C3061_PackageData GetPackageData()
        {
            return new C3061_PackageData();
        }

        public virtual void SetPackageData(C3061_PackageData _data)
        {
        }

        public void SetActive(bool _isActive)
        {
            IsActive = _isActive;
            M2010_TilemapKeeper.instance.GetObjectTilemap().RefreshTile(LocalPlace);

            // Inactive tiles get the inactive decoration, so after this call the decoration layer
            // matches the flag.
            T1000_BaseTile decorationTile = IsActive ? tile.ActiveDecorationTile : tile.InactiveDecorationTile ;
            M2010_TilemapKeeper.instance.GetDecorationTilemap().SetTile(LocalPlace, decorationTile);
        }

        /// <summary>
        /// Updates only this instance's list, so a two-way link needs a call on each side. A later
        /// SMGW replaces the earlier one in connectedSMGW.
        /// </summary>
        public virtual void AddConnectedTile(T2020_ObjectTileInstance other)
        {
            if (!connectedTiles.Contains(other))
            {
                connectedTiles.Add(other);
            }

            if (other is T2022_SMGWTileInstance _smgw)
            {
                connectedSMGW = _smgw;
            }
        }

        public virtual void RemoveConnectedTile(T2020_ObjectTileInstance other)
        {
            if (connectedTiles.Contains(other))
            {
                connectedTiles.Remove(other);
            }

            if (!(other is T2022_SMGWTileInstance _smgw))
            {
                return;
            }

            // Removing a different SMGW leaves the current link in place.
            if (_smgw == connectedSMGW)
            {
                connectedSMGW = null;
            }
        }

        public virtual bool IsConfigurated()
        {
            return false;
        }
    }
}
