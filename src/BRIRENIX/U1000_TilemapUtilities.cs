/*
 * Hex-grid helpers for Unity tilemaps whose odd rows sit half a cell to the right: neighbour
 * tests, a ring-by-ring search for a free cell, tile lookups, and conversions from cells to world,
 * canvas and midpoint positions. The neighbour methods share one walk round the origin. It starts
 * at the right neighbour, goes counter-clockwise, and shifts x by the current row's parity before
 * each row change. Only the test on each visited cell differs.
 */
namespace BRIRENIX {
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Tilemaps;

	// A reusable utility for various things, like searching for adjacent tiles, vector 3 middle, etc.
	public class U1000_TilemapUtilities {
		/// <summary>
		/// Visits the six neighbours and keeps those in candidates: origin (2,1), an odd row,
		/// checks (3,1),(3,2),(2,2),(1,1),(2,0),(3,0); an even row such as (2,2) checks
		/// (3,2),(2,3),(1,3),(1,2),(1,1),(2,1).
		/// </summary>
		public static List<Vector3Int> FindAdjacentTiles(Vector3Int originCell, List<Vector3Int> candidates) {
			List<Vector3Int> AdjacentTiles = new List<Vector3Int>();
			Vector3Int searchCell = originCell;

			searchCell.x += 1; //right
			if (IsTileInList(searchCell, candidates)) 
				AdjacentTiles.Add(searchCell);

			// Going up from an even row drops x by one first; negative odd rows give y % 2 == -1,
			// so they still count as odd.
			if (searchCell.y == 0 || searchCell.y % 2 == 0)
				searchCell.x -= 1;
			searchCell.y += 1;
			if (IsTileInList(searchCell, candidates))
				AdjacentTiles.Add(searchCell);

			searchCell.x -= 1;
			if (IsTileInList(searchCell, candidates))
				AdjacentTiles.Add(searchCell);

			if (searchCell.y == 0)
				searchCell.x -= 1;
			else if (searchCell.y % 2 == 0) 
				searchCell.x -= 1;
			searchCell.y -= 1;
			if (IsTileInList(searchCell, candidates))
				AdjacentTiles.Add(searchCell);

			if (searchCell.y != 0 && searchCell.y % 2 != 0)
				searchCell.x += 1;
			searchCell.y -= 1;
			if (IsTileInList(searchCell, candidates))
				AdjacentTiles.Add(searchCell);

			searchCell.x += 1;
			if (IsTileInList(searchCell, candidates))
				AdjacentTiles.Add(searchCell);

			// This step returns to (x+1, y), the first cell checked, so the Contains test keeps it
			// from being listed twice.
			if (searchCell.y != 0 && searchCell.y % 2 != 0)
				searchCell.x += 1;
			searchCell.y += 1;
			if (IsTileInList(searchCell, candidates) && !AdjacentTiles.Contains(searchCell))
				AdjacentTiles.Add(searchCell);

			return AdjacentTiles;
		}

		private static bool IsTileInList(Vector3Int _originCell, List<Vector3Int> _candidates) {
			return _candidates.Contains(_originCell);
		}



		// Returns all tiles around the origin cell that match the _toSearch.
		// This is "horizontal-offset hexagon" grid, found here:
		// http://devmag.org.za/2013/08/31/geometry-with-hex-coordinates/
		public static List<Vector3Int> FindTilesAround(Vector3Int originCell, Tilemap map, Tile _toSearch) {
			// A cell counts when its tile equals _toSearch under UnityEngine.Object equality, so
			// the same tile asset is needed; the walk is the one in FindAdjacentTiles without its
			// final step.
			List<Vector3Int> AdjacentTiles = new List<Vector3Int>();
			Vector3Int searchCell = originCell;

			searchCell.x += 1; //right
			if (map.GetTile(searchCell) == _toSearch)
				AdjacentTiles.Add(searchCell);

			if (searchCell.y == 0 || searchCell.y % 2 == 0)
				searchCell.x -= 1;
			searchCell.y += 1;
			if (map.GetTile(searchCell) == _toSearch)
				AdjacentTiles.Add(searchCell);

			searchCell.x -= 1;
			if (map.GetTile(searchCell) == _toSearch)
				AdjacentTiles.Add(searchCell);

			if (searchCell.y == 0)
				searchCell.x -= 1;
			else if (searchCell.y % 2 == 0)
				searchCell.x -= 1;
			searchCell.y -= 1;
			if (map.GetTile(searchCell) == _toSearch)
				AdjacentTiles.Add(searchCell);

			if (searchCell.y != 0 && searchCell.y % 2 != 0)
				searchCell.x += 1;
			searchCell.y -= 1;
			if (map.GetTile(searchCell) == _toSearch)
				AdjacentTiles.Add(searchCell);

			searchCell.x += 1;
			if (map.GetTile(searchCell) == _toSearch)
				AdjacentTiles.Add(searchCell);

			return AdjacentTiles;
		}

		/// <summary>
		/// Same walk, keeping every neighbour that holds any tile.
		/// </summary>
		public static List<Vector3Int> FindTilesAround(Vector3Int originCell, Tilemap map) {
			List<Vector3Int> AdjacentTiles = new List<Vector3Int>();
			Vector3Int searchCell = originCell;

			searchCell.x += 1; //right
			if (map.GetTile(searchCell) != null)
				AdjacentTiles.Add(searchCell);

			if (searchCell.y == 0 || searchCell.y % 2 == 0)
				searchCell.x -= 1;
			searchCell.y += 1;
			if (map.GetTile(searchCell) != null)
				AdjacentTiles.Add(searchCell);

			searchCell.x -= 1;
			if (map.GetTile(searchCell) != null)
				AdjacentTiles.Add(searchCell);

			if (searchCell.y == 0)
				searchCell.x -= 1;
			else if (searchCell.y % 2 == 0)
				searchCell.x -= 1;
			searchCell.y -= 1;
			if (map.GetTile(searchCell) != null)
				AdjacentTiles.Add(searchCell);

			if (searchCell.y != 0 && searchCell.y % 2 != 0)
				searchCell.x += 1;
			searchCell.y -= 1;
			if (map.GetTile(searchCell) != null)
				AdjacentTiles.Add(searchCell);

			searchCell.x += 1;
			if (map.GetTile(searchCell) != null)
				AdjacentTiles.Add(searchCell);

			return AdjacentTiles;
		}

		// Returns whether potentialNeighbor is one of the cells around the origin cell.
		// This is "horizontal-offset hexagon" grid, found here:
		// http://devmag.org.za/2013/08/31/geometry-with-hex-coordinates/
		public static bool IsNeighbor(Vector3Int originCell, Vector3Int potentialNeighbor) {
			// Returns true at the first of the six walked cells equal to potentialNeighbor; the
			// origin itself gives false.
			Vector3Int searchCell = originCell;

			searchCell.x += 1; //right
			if (searchCell == potentialNeighbor)
				return true;

			if (searchCell.y == 0 || searchCell.y % 2 == 0)
				searchCell.x -= 1;
			searchCell.y += 1;
			if (searchCell == potentialNeighbor)
				return true;

			searchCell.x -= 1;
			if (searchCell == potentialNeighbor)
				return true;

			if (searchCell.y == 0)
				searchCell.x -= 1;
			else if (searchCell.y % 2 == 0)
				searchCell.x -= 1;
			searchCell.y -= 1;
			if (searchCell == potentialNeighbor)
				return true;

			if (searchCell.y != 0 && searchCell.y % 2 != 0)
				searchCell.x += 1;
			searchCell.y -= 1;
			if (searchCell == potentialNeighbor)
				return true;

			searchCell.x += 1;
			if (searchCell == potentialNeighbor)
				return true;

			return false;
		}



		// Snakes around the origin cell ring by ring and returns the first cell that is free on all maps.
		public static Vector3Int? SearchForFreeTileAround(Vector3Int originCell, Tilemap[] maps, int ringsToSearch) {
			// The origin is tried first, then rings 1 to ringsToSearch - 1, so a value of 1 or
			// less checks only the origin.
			if (cellIsFree(originCell, maps))
				return originCell;

			Vector3Int searchCell = originCell;
			int n = 0;
			for (int outer = 1; outer < ringsToSearch; outer++) {
				searchCell = originCell;
				// Each ring starts at its right corner (x + outer, y) and walks six sides of outer
				// steps: up-left, left, down-left, down-right, right and up-right, ending back on
				// the start cell. Ring 1 around (2,2) visits (3,2),(2,3),(1,3),(1,2),(1,1),(2,1).
				searchCell.x += outer;
				if (cellIsFree(searchCell, maps))
					return searchCell;
				n = 0;
				for (; n < outer; n++) {
					if (searchCell.y == 0 || searchCell.y % 2 == 0)
						searchCell.x -= 1;
					searchCell.y += 1;
					if (cellIsFree(searchCell, maps))
						return searchCell;
				}

				n = 0;
				for (; n < outer; n++) {
					searchCell.x -= 1;
					if (cellIsFree(searchCell, maps))
						return searchCell;
				}

				n = 0;
				for (; n < outer; n++) {
					if (searchCell.y == 0)
						searchCell.x -= 1;
					else if (searchCell.y % 2 == 0)
						searchCell.x -= 1;
					searchCell.y -= 1;
					if (cellIsFree(searchCell, maps))
						return searchCell;
				}

				n = 0;
				for (; n < outer; n++) {
					if (searchCell.y != 0 && searchCell.y % 2 != 0)
						searchCell.x += 1;
					searchCell.y -= 1;
					if (cellIsFree(searchCell, maps))
						return searchCell;
				}

				n = 0;
				for (; n < outer; n++) {
					searchCell.x += 1;
					if (cellIsFree(searchCell, maps))
						return searchCell;
				}

				n = 0;
				for (; n < outer; n++) {
					if (searchCell.y != 0 && searchCell.y % 2 != 0)
						searchCell.x += 1;
					searchCell.y += 1;
					if (cellIsFree(searchCell, maps))
						return searchCell;
				}
			}
			// Null means no free cell lies within the searched rings.
			return null;
		}

		/// <summary>
		/// A cell is free when none of the maps holds a tile there; an empty array makes every cell
		/// free.
		/// </summary>
		public static bool cellIsFree(Vector3Int cell, Tilemap[] maps) {
			for (int i = 0; i < maps.Length; i++) {
				if (maps[i].GetTile(cell) != null)
					return false;
			}
			return true;
		}

		/// <summary>
		/// On a miss the outputs are null and Vector3Int.zero, which is itself a valid cell, so the
		/// returned bool has to be checked.
		/// </summary>
		public static bool GetTileFromWorldPos(out Tile outTile, out Vector3Int outCell, Tilemap mapToCheck, Vector3 checkWorldPos) {
			Vector3Int tilePos = mapToCheck.WorldToCell(checkWorldPos);
			Tile tileToCheck = mapToCheck.GetTile<Tile>(tilePos);
			if (tileToCheck != null) {
				outTile = tileToCheck;
				outCell = tilePos;
				return true;
			}
			outTile = null;
			outCell = Vector3Int.zero;
			return false;
		}

		/// <summary>
		/// Collects every tile whose runtime type is exactly T, keyed by cell, so subclasses of T
		/// are skipped. GetTilesBlock lists cells x-first, so with bounds at (-3,-2) index x + y *
		/// size.x = 0 maps to cell (-3,-2,0). Only x and y are looped and every key gets z 0.
		/// </summary>
		public static Dictionary<Vector3Int, T> SearchforTiles<T>(Tilemap map) where T : TileBase {
			Dictionary<Vector3Int, T> toReturn = new Dictionary<Vector3Int, T>();
			BoundsInt bounds = map.cellBounds;
			TileBase[] allTiles = map.GetTilesBlock(bounds);
			TileBase tile;

			for (int x = 0; x < bounds.size.x; x++) {
				for (int y = 0; y < bounds.size.y; y++) {
					tile = allTiles[x + y * bounds.size.x];
					if ((tile != null)
							&& (tile.GetType() == typeof(T))) {
						T actualTile = (T)tile;
						Vector3Int tileLocation = new Vector3Int(x + bounds.position.x, y + bounds.position.y, 0);
						toReturn.Add(tileLocation, actualTile);
					}
				}
			}
			return toReturn;
		}

		public static Vector2 CalculateTileCanvasPosition(Vector3Int cell, Tilemap map, Camera MainCamera){
			//Need to translate worldpos to viewportpos, then canvasPos.
			Vector2 _canvasPosition = (Vector2)MainCamera.WorldToViewportPoint(map.CellToWorld(cell));
			// Turns viewport into pixels from the screen centre: viewport (0.25, 1) on a 1280x720
			// screen gives (-320, 360).
			return new Vector2(_canvasPosition.x * Screen.width - Screen.width * 0.5f, _canvasPosition.y * Screen.height - Screen.height * 0.5f);
		}

		/// <summary>
		/// Canvas position at the CanvasScaler's reference resolution, (0,0) at the centre:
		/// viewport (0.75, 0.5) with 1920x1080 gives (480, 0).
		/// </summary>
		public static Vector2 CalculateWorldSpaceCanvasPosition(Vector3 worldPos, Tilemap map, Vector2 referenceResolution) {
			// Uses Camera.main rather than a passed camera.
			Vector2 _viewportPosition = Camera.main.WorldToViewportPoint(worldPos);
			return new Vector2((_viewportPosition.x - 0.5f) * referenceResolution.x, (_viewportPosition.y - 0.5f) * referenceResolution.y);
		}

		/// <summary>
		/// Canvas position of the cell's CellToWorld point at the reference resolution.
		/// </summary>
		public static Vector2 CalculateTileCanvasPosition(Vector3Int cell, Tilemap map, Vector2 referenceResolution) {
			return CalculateWorldSpaceCanvasPosition(map.CellToWorld(cell), map, referenceResolution);
		}

		public static Vector3 GetWorldSpaceCenter(Vector3Int _cell1, Vector3Int _cell2, Tilemap _tilemap) {
			// Midpoint of the two cells' CellToWorld points.
			Vector3 _worldCell1 = _tilemap.CellToWorld(_cell1);
			Vector3 _worldCell2 = _tilemap.CellToWorld(_cell2);

			return GetVector3Middle(_worldCell1, _worldCell2);
		}

		/// <summary>
		/// Componentwise average: (0,0,0) and (2,4,6) give (1,2,3).
		/// </summary>
		public static Vector3 GetVector3Middle(Vector3 _m1, Vector3 _m2) {
			float _xMiddle = _m1.x + _m2.x;
			float _yMiddle = _m1.y + _m2.y;
			float _zMiddle = _m1.z + _m2.z;

			return new Vector3(_xMiddle / 2, _yMiddle / 2, _zMiddle / 2);
		}
	}
}
