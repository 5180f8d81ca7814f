/*
 * Tile asset from Unity's Create menu that adds nothing to the base tile.
 */
using UnityEngine;

namespace BRIRENIX
{
	[CreateAssetMenu(fileName = "tile_Empty", menuName = "BRIRENIX/Tiles/Empty Tile", order = 0)]
	public class T1030_EmptyTile : T1000_BaseTile
    {
    }
}
