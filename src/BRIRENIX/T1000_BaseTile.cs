/*
 * Base class for every tile type in this namespace; it adds a string identifier to Unity's Tile.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    [System.Serializable]
    public abstract class T1000_BaseTile : Tile
    {
        public string tileID;
    }
}
