/*
 * Turns a generic tile-click event into one of three typed click events, chosen by the clicked
 * tile's runtime class: empty tiles, pop-up tiles or connection tiles. The checks run in that
 * order and the first matching base class wins; a tile of any other class raises nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class M1020_TileInputMapper : MonoBehaviour
    {
        void OnEnable()
        {
            E1010_Events.OnTileClicked.Register(TileClicked);
        }

        void OnDisable()
        {
            E1010_Events.OnTileClicked.Unregister(TileClicked);
        }

        /// <summary>
        /// GetType is called on the tile, so it must not be null; cell and map are passed on
        /// unchanged.
        /// </summary>
        public void TileClicked(Tile tile, Vector3Int cell, Tilemap map)
        {
            Type type = tile.GetType();
            if (isTypeOrSubTypeOf(typeof(T1030_EmptyTile), type))
            {
                T1030_EmptyTile tileEmpty = ConvertTile<T1030_EmptyTile>(tile);
                if (tileEmpty == null)
                    return;
                E1010_Events.OnEmptyTileClicked.Invoke(tileEmpty, cell, map);
            }
            else if (isTypeOrSubTypeOf(typeof(T1001_PopUpTile), type))
            {
                var tilePopUp = ConvertTile<T1001_PopUpTile>(tile);
                if (tilePopUp == null)
                    return;
                E1010_Events.OnPopUpTileClicked.Invoke(tilePopUp, cell, map);
            }
            else if (isTypeOrSubTypeOf(typeof(T1010_ConnectionTile), type))
            {
                var tileConnection = ConvertTile<T1010_ConnectionTile>(tile);
                if (tileConnection == null)
                    return;

                E1010_Events.OnConnectionTileClicked.Invoke(tileConnection, cell, map);
            }
        }

        /// <summary>
        /// True for the class itself or any class derived from it; interfaces do not count, because
        /// IsSubclassOf only follows base classes.
        /// </summary>
        private bool isTypeOrSubTypeOf(Type _baseType, Type _type)
        {
            return _baseType == _type || _type.IsSubclassOf(_baseType);
        }

        /// <summary>
        /// Returns the tile as T, or null when its class is neither T nor derived from T.
        /// </summary>
        private T ConvertTile<T>(Tile _tile) where T : Tile
        {
            var type = _tile.GetType();
            if (type != typeof(T) && !type.IsSubclassOf(typeof(T)))
                return null;

            return _tile as T;
        }
    }
}
