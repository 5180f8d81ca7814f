/*
 * Keeps at most one pop-up GameObject per tile cell, keyed by cell position, and opens, toggles,
 * closes or clears these pop-ups in response to E1010_Events while enabled. Opening a cell first
 * looks up its object tile instance. An inactive instance opens nothing, and EMT, GWA and
 * end-consumer tiles raise their own open events instead of creating a pop-up. Otherwise the
 * pop-up is made from the pop-up tile's prefab at the cell's world position, wired to close itself
 * through OnCloseObject, and filled from the instance. A map change destroys all of them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX {
    public class P1030_TileObjectPopUpsManager : MonoBehaviour
    {
        /// <summary>
        /// Entries are removed whenever this class destroys a pop-up, so ContainsKey tells whether
        /// a cell's pop-up is currently open.
        /// </summary>
        private Dictionary<Vector3Int, GameObject> PopUps = new Dictionary<Vector3Int, GameObject>();

        private void OnEnable()
        {
            E1010_Events.OnOpenObject.Register(ShowObjectPopUp);
            E1010_Events.OnOpenObjectAtWorldSpace.Register(ShowObjectPopUpWorldSpace);
            E1010_Events.OnOpenOrClosePopUpTile.Register(ShowOrHidePopUp);
            E1010_Events.OnCloseObject.Register(HidePopUp);
            E1010_Events.OnCloseObjectAtWorldSpace.Register(HidePopUpWorldSpace);
            E1010_Events.OnMapChange.Register(HideAllObjectPopUps);
        }

        private void OnDisable()
        {
            E1010_Events.OnOpenObject.Unregister(ShowObjectPopUp);
            E1010_Events.OnOpenObjectAtWorldSpace.Unregister(ShowObjectPopUpWorldSpace);
            E1010_Events.OnOpenOrClosePopUpTile.Unregister(ShowOrHidePopUp);
            E1010_Events.OnCloseObject.Unregister(HidePopUp);
            E1010_Events.OnCloseObjectAtWorldSpace.Unregister(HidePopUpWorldSpace);
            E1010_Events.OnMapChange.Unregister(HideAllObjectPopUps);
        }
        
        private void ShowOrHidePopUp(T1001_PopUpTile _tile, Vector3Int _position, Tilemap _map)
        {
            // A fixed pop-up position replaces the clicked cell everywhere in the steps that
            // follow: as the dictionary key, as the cell whose instance is looked up, and as the
            // spawn point. Clicks on any cell of the object therefore toggle the same pop-up.
            if (_tile.setPopUpPosition)
            {
                _position = _tile.popUpPosition;
            }
            
            if (PopUps.ContainsKey(_position))
            {
                HideObjectPopUp(_position);
            }
            else
            {
                ShowObjectPopUp(_tile, _position, _map);
            }
        }

        private void HidePopUp(Vector3Int _position)
        {
            if (PopUps.ContainsKey(_position))
            {
                HideObjectPopUp(_position);
            }
        }
        
        private void HidePopUpWorldSpace(Vector3 _position)
        {
            // The world point is converted to a cell with the position tilemap's grid, and that
            // cell is then used as the key for closing.
            var position = M2010_TilemapKeeper.GetPositionTilemap().WorldToCell(_position);
            HidePopUp(position);
        }
        
        private void ShowObjectPopUpWorldSpace(Vector3 _position)
        {
            var position = M2010_TilemapKeeper.GetPositionTilemap().WorldToCell(_position);
            // The as-cast gives null when the cell holds no tile or a tile that is not a pop-up
            // tile. ShowObjectPopUp then creates nothing, but it can still route the special tile
            // instances.
            var tile = M2010_TilemapKeeper.instance.GetObjectTilemap().GetTile(position) as T1001_PopUpTile;
            ShowObjectPopUp(tile, position, M2010_TilemapKeeper.instance.GetObjectTilemap());
        }

        private void ShowObjectPopUp(T1001_PopUpTile _tile, Vector3Int _position, Tilemap _map)
        {
            // The instance can be null. In that case a pop-up is created for a pop-up tile but is
            // never filled.
            var tileInstance = M1010_ObjectTileInstances.instance.GetObjectInstance(_position);
            
            if (tileInstance != null)
            {
                if (!tileInstance.isActive) {return;}
                
                // EMT (market participant), gateway-admin and end-consumer tiles open their own
                // windows through events and never create a cell pop-up.
                if (tileInstance.tile.GetType() == typeof(T1023_EMTTile))
                {
                    // The route is decided by the exact type of the tile. If the instance cast
                    // then fails, nothing opens and the method still returns.
                    var emtInstance = tileInstance as T20231_EMTStage1to5TileInstance;
                    if (emtInstance != null)
                    {
                        E1010_Events.OnEMTOpen.Invoke(emtInstance);
                    }
                    return;
                }
                if (tileInstance.tile.GetType() == typeof(T10232_EMTStage6Tile))
                {
                    var emtInstance = tileInstance as T20232_EMTStage6TileInstance;
                    if (emtInstance != null)
                    {
                        E1010_Events.OnEMTStage6Open.Invoke(emtInstance);
                    }
                    return;
                }
                if (tileInstance.tile.GetType() == typeof(T1025_GWATile))
                {
                    var gwaInstance = tileInstance as T2025_GWATileInstance;
                    if (gwaInstance != null)
                    {
                        E1010_Events.OnGWAOpen.Invoke(gwaInstance);
                    }
                    return;
                }
                if (tileInstance.tile.GetType() == typeof(T1024_EndConsumerTile))
                {
                    E1010_Events.OnEndConsumerOpen.Invoke(tileInstance);
                    return;
                }
            }            

            // An existing pop-up is reused and only refilled, so opening the same cell again does
            // not stack copies.
            if ( ! PopUps.ContainsKey(_position))
            {
                // A cell without a pop-up tile has no pop-up to create.
                if (_tile == null) return;
                InitObjectPopUp(_tile, _position, _map);
            }

            if (tileInstance != null)
            {
                // FillPopUp activates the object before filling it, so a pop-up that was
                // deactivated but still kept shows again.
                FillPopUp(PopUps[_position], tileInstance);
            }
        }

        private void HideObjectPopUp(Vector3Int _position)
        {
            if (PopUps.ContainsKey(_position))
            {
                var popUp = PopUps[_position];
                // The key is removed before Destroy, so the dictionary never keeps an entry for a
                // destroyed object.
                PopUps.Remove(_position);
                Destroy(popUp);       
            }
        }

        private void HideAllObjectPopUps()
        {
            foreach (var popUp in PopUps.Values)
            {
                Destroy(popUp);
            }
            // The dictionary is cleared after the loop rather than inside it, because modifying it
            // while enumerating would throw.
            PopUps.Clear();
        }

        private void InitObjectPopUp(T1001_PopUpTile _tile, Vector3Int _position, Tilemap _map)
        {
            // CellToWorld returns the cell's origin corner, not its centre, so the prefab's pivot
            // decides where the pop-up sits relative to the cell.
            var worldSpace = _map.CellToWorld(_position);
            var popUpInstance = Instantiate(_tile.textBoxPrefab, worldSpace, Quaternion.identity, transform);
            // The prefab is expected to carry a Canvas. Its event and render camera is set to the
            // main camera.
            popUpInstance.GetComponent<Canvas>().worldCamera = Camera.main;
            
            var hidePopUpComponent = popUpInstance.GetComponent<P1031_HideTextBoxPopUp>();
            if (hidePopUpComponent != null)
            {
                // The close component reports this cell through OnCloseObject, which reaches
                // HidePopUp and destroys the pop-up.
                hidePopUpComponent.Init(_position, E1010_Events.OnCloseObject);                
            }
            
            // Indexer assignment is used instead of Add; callers reach this line only when the key
            // is absent.
            PopUps[_position] = popUpInstance;
        }

        private void FillPopUp(GameObject _popUpInstance, T2020_ObjectTileInstance _tileInstance)
        {
            _popUpInstance.SetActive(true);
            var popUpFiller = _popUpInstance.GetComponent<P1010_APopUpFiller>();
            if (popUpFiller != null)
            {
                popUpFiller.FillPopUp(_tileInstance);
            }
        }
    }
}
