namespace BRIRENIX {
	using System.Collections;
	using System.Collections.Generic;
	using System;
	using System.Linq; //https://docs.unity3d.com/ScriptReference/Linq.Enumerable.html
	using UnityEngine;
	using UnityEngine.Serialization;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using TMPro;
	using DG.Tweening;
	using UnityEngine.Tilemaps;


	// A reusable utility for various things, like searching for adjacent tiles, vector 3 middle, etc.
	public class U1000_TilemapUtilities {
		/// <summary>
		/// Visits the six hex neighbours in order: right, upper right, upper left, left, lower
		/// left, lower right. Each step moves from the last cell, so the order of the steps
		/// matters.
		/// </summary>
		public static List<Vector3Int> FindAdjacentTiles(Vector3Int originCell, List<Vector3Int> candidates) {
			List<Vector3Int> AdjacentTiles = new List<Vector3Int>();
			Vector3Int searchCell = originCell;

			searchCell = originCell;
			searchCell.x += 1; //right
			if (IsTileInList(searchCell, candidates)) 
				AdjacentTiles.Add(searchCell);

			// Even rows sit half a cell to the left, so a cell above an even row is at x or x-1.
			// Above an odd row it is at x or x+1. For origin (0,0) the cells above are (0,1) and
			// (-1,1).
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

			// "% 2 != 0" treats negative odd rows as odd, because in C# -1 % 2 is -1. A test of
			// "== 1" would miss them.
			if (searchCell.y != 0 && searchCell.y % 2 != 0)
				searchCell.x += 1;
			searchCell.y -= 1;
			if (IsTileInList(searchCell, candidates))
				AdjacentTiles.Add(searchCell);

			searchCell.x += 1;
			if (IsTileInList(searchCell, candidates))
				AdjacentTiles.Add(searchCell);

			if (searchCell.y != 0 && searchCell.y % 2 != 0)
				searchCell.x += 1;
			searchCell.y += 1;
			if (IsTileInList(searchCell, candidates) && !AdjacentTiles.Contains(searchCell))
				AdjacentTiles.Add(searchCell);

			return AdjacentTiles;
		}

		/// <summary>
		/// Linear Contains, so the cost grows with the size of the candidate list for each of the
		/// steps.
		/// </summary>
		private static bool IsTileInList(Vector3Int _originCell, List<Vector3Int> _candidates) {
			return _candidates.Contains(_originCell);
		}



		// Returns all tiles around the origin cell that match the _toSearch.
		// This is "horizontal-offset hexagon" grid, found here:
		// http://devmag.org.za/2013/08/31/geometry-with-hex-coordinates/
		public static List<Vector3Int> FindTilesAround(Vector3Int originCell, Tilemap map, Tile _toSearch) {
			List<Vector3Int> AdjacentTiles = new List<Vector3Int>();
			Vector3Int searchCell = originCell;

			searchCell = originCell;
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
		/// Returns every neighbour that holds any tile, whatever its type.
		/// </summary>
		public static List<Vector3Int> FindTilesAround(Vector3Int originCell, Tilemap map) {
			List<Vector3Int> AdjacentTiles = new List<Vector3Int>();
			Vector3Int searchCell = originCell;

			searchCell = originCell;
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
			Vector3Int searchCell = originCell;

			searchCell = originCell;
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
			if (cellIsFree(originCell, maps))
				return originCell;

			Vector3Int searchCell = originCell;
			int n = 0;
			for (int outer = 1; outer < ringsToSearch; outer++) {
				searchCell = originCell;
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
			return null;
		}

		/// <summary>
		/// A cell is free only if it is empty on every map. An empty maps array makes every cell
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
		/// On failure the out cell is Vector3Int.zero, which is also a real cell, so check the
		/// return value and not the cell.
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
		/// Keeps only tiles whose exact type is T. Subclasses of T are skipped. GetTilesBlock fills
		/// x fastest, so index x + y * size.x maps back to cell (x + origin.x, y + origin.y). Only
		/// the first z layer is read this way.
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

		/// <summary>
		/// The result is in screen pixels with (0,0) at the screen centre, not scaled by any
		/// CanvasScaler. Viewport (0.75, 0.5) on 1920x1080 gives (480, 0).
		/// </summary>
		public static Vector2 CalculateTileCanvasPosition(Vector3Int cell, Tilemap map, Camera MainCamera){
			//Need to translate worldpos to viewportpos, then canvasPos.
			Vector2 _canvasPosition = (Vector2)MainCamera.WorldToViewportPoint(map.CellToWorld(cell));
			return new Vector2(_canvasPosition.x * Screen.width - Screen.width * 0.5f, _canvasPosition.y * Screen.height - Screen.height * 0.5f);
		}

		/// <summary>
		/// Canvas position at the CanvasScaler's reference resolution, (0,0) at the centre:
		/// viewport (0.75, 0.5) with 1920x1080 gives (480, 0).
		/// </summary>
		public static Vector2 CalculateWorldSpaceCanvasPosition(Vector3 worldPos, Tilemap map, Vector2 referenceResolution) {
			Vector2 _viewportPosition = Camera.main.WorldToViewportPoint(worldPos);
			return new Vector2((_viewportPosition.x - 0.5f) * referenceResolution.x, (_viewportPosition.y - 0.5f) * referenceResolution.y);
		}

		public static Vector2 CalculateTileCanvasPosition(Vector3Int cell, Tilemap map, Vector2 referenceResolution) {
			return CalculateWorldSpaceCanvasPosition(map.CellToWorld(cell), map, referenceResolution);
		}

		public static Vector3 GetWorldSpaceCenter(Vector3Int _cell1, Vector3Int _cell2, Tilemap _tilemap) {
			Vector3 _worldCell1 = _tilemap.CellToWorld(_cell1);
			Vector3 _worldCell2 = _tilemap.CellToWorld(_cell2);

			return GetVector3Middle(_worldCell1, _worldCell2);
		}

		/// <summary>
		/// Component-wise average: (0,0,0) and (2,4,6) give (1,2,3).
		/// </summary>
		public static Vector3 GetVector3Middle(Vector3 _m1, Vector3 _m2) {
			float _xMiddle = _m1.x + _m2.x;
			float _yMiddle = _m1.y + _m2.y;
			float _zMiddle = _m1.z + _m2.z;

			return new Vector3(_xMiddle / 2, _yMiddle / 2, _zMiddle / 2);
		}
	}

	// Sets the scroll position of a ScrollRect a couple of frames after it is enabled.
	public class U4000_SetScrollbarOnEnable : MonoBehaviour {
		[Range(0, 1)]
		public float valueToSet;
		public ScrollRect scrollRect;
		public bool setHorizontal = false;
		public bool setVertical = false;

		void OnEnable() {
			StartCoroutine(WaitBeforeSet());
		}

		/// <summary>
		/// Waits two frames before setting the position, so the ScrollRect content has been laid
		/// out. A value set before layout can be overwritten.
		/// </summary>
		private IEnumerator WaitBeforeSet() {
			yield return null;
			yield return null;
			SetScrollbar();
		}

		public void SetScrollbar() {
			if (setHorizontal)
				scrollRect.horizontalNormalizedPosition = valueToSet;
			if (setVertical)
				scrollRect.verticalNormalizedPosition = valueToSet;
		}
	}

	// Text Mesh Pro copy text thing.
	public class U5000_CopyTextMeshProFromText : MonoBehaviour {
		public Text text;
		public TextMeshProUGUI textMeshPro;

		/// <summary>
		/// Compared every frame, so any change to the source Text shows in the TextMeshPro text on
		/// the next Update.
		/// </summary>
		private void Update() {
			if (text.text != textMeshPro.text)
				textMeshPro.text = text.text;
		}
	}

	public class SyvadexTextBoxAppearAnimation : MonoBehaviour {
		public CanvasGroup toFade;
		public RectTransform toScale;
		public UnityEvent OnDone;

		/// <summary>
		/// Coroutines cannot start on an inactive object, so the call does nothing there.
		/// StopAllCoroutines makes a new call restart the animation instead of running two at once.
		/// </summary>
		public void PlayAppearAnimation(P1021_Orientation _orientation) {
			if (!gameObject.activeInHierarchy)
				return;
			StopAllCoroutines();
			StartCoroutine(WaitForNextFrame(_orientation));
		}

		private IEnumerator WaitForNextFrame(P1021_Orientation _orientation) {
			// Hidden first, then two frames pass so the rect size is final before the pivot is
			// changed.
			toFade.alpha = 0;
			yield return null;
			yield return null;
			switch (_orientation) {
				case P1021_Orientation.Up:
					// The pivot sits on the edge facing the anchor point, so the box grows out of
					// that edge. Up scales from the bottom edge.
					SetPivot(toScale, new Vector2(0.5f, 0f));
					toScale.localScale = new Vector3(1f, 0f, 1f);
					break;
				case P1021_Orientation.Down:
					SetPivot(toScale, new Vector2(0.5f, 1f));
					toScale.localScale = new Vector3(1f, 0f, 1f);
					break;
				case P1021_Orientation.Left:
					SetPivot(toScale, new Vector2(1f, 0.5f));
					toScale.localScale = new Vector3(0f, 1f, 1f);
					break;
				case P1021_Orientation.Right:
					SetPivot(toScale, new Vector2(0f, 0.5f));
					toScale.localScale = new Vector3(0f, 1f, 1f);
					break;
				case P1021_Orientation.None:
					break;
			}
			toFade.DOFade(1, 0.5f);
			toScale.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
			// OnDone fires when the 0.3 s scale ends. The 0.5 s fade keeps running for another 0.2
			// s.
			yield return new WaitForSeconds(0.3f);
			OnDone.Invoke();
		}

		/// <summary>
		/// Moves the pivot without moving the rect on screen. For a 200x100 rect, going from pivot
		/// (0.5,0.5) to (0.5,0) gives a delta of (0,0.5), so localPosition.y drops by 50. This
		/// holds for a localScale of 1. The animation then changes the scale, so it is not 1 here.
		/// </summary>
		public void SetPivot(RectTransform rectTransform, Vector2 pivot) {
			if (rectTransform == null) {
				return;
			}

			Vector2 size = rectTransform.rect.size;
			Vector2 deltaPivot = rectTransform.pivot - pivot;
			Vector3 deltaPosition = new Vector3(deltaPivot.x * size.x, deltaPivot.y * size.y);
			rectTransform.pivot = pivot;
			rectTransform.localPosition -= deltaPosition;
		}
	}

	// Keeps track of the canvas and game world obstacles that text boxes should avoid.
	public class P1020_Obstacles : MonoBehaviour {
		public static P1020_Obstacles instance;
		public CanvasScaler scaler;
		public List<RectTransform> CanvasObstacles;
		public List<RectTransform> GameWorldObstacles;
		/// <summary>
		/// Starts as an empty delegate, so invoking it never hits a null.
		/// </summary>
		public Action onObstaclesChanged =
				delegate () {
				};

		private void Awake() {
			// The lists are recreated on every Awake, which clears any entries added before it.
			CanvasObstacles = new List<RectTransform>();
			GameWorldObstacles = new List<RectTransform>();
			if (instance == this)
				return;
			if (instance == null) {
				instance = this;
				return;
			}
			Debug.LogWarning("There are multiple instances of P1021_TextBoxObstacles in the Scene, this might lead to issues with text boxes.");
		}

		/// <summary>
		/// Adding does not raise onObstaclesChanged. Only removals make text boxes recheck.
		/// </summary>
		public void AddCanvasObstacle(RectTransform _obstacle) {
			CanvasObstacles.Add(_obstacle);
		}

		public void RemoveCanvasObstacle(RectTransform _obstacle) {
			CanvasObstacles.Remove(_obstacle);
			onObstaclesChanged();
		}

		public void AddGameWorldObstacle(RectTransform _obstacle) {
			GameWorldObstacles.Add(_obstacle);
		}

		public void RemoveGameWorldObstacle(RectTransform _obstacle) {
			if (GameWorldObstacles != null && GameWorldObstacles.Contains(_obstacle))
				GameWorldObstacles.Remove(_obstacle);
			onObstaclesChanged();
		}
	}





	/// <summary>
	/// Moves the box half its size away from its anchor point in one of four directions, shows the
	/// matching tail, and picks a direction whose Bounds does not overlap any registered obstacle.
	/// </summary>
	public class P1021_TextBoxOrientator : MonoBehaviour {
		/// Bounds should be the size of the entire UI element that you want to fit.
		// f.e. the image of the TV and the textbox might not line up so bounds should be the image + textbox.
		public RectTransform Bounds;
		public RectTransform RaycastBlock;
		private RectTransform rectTransform;
		private float height;
		private float width;
		private float y;
		public P1021_Orientation forceOrientation = P1021_Orientation.None;
		private bool hasForcedOrientation = false;
		private P1021_Orientation currentOrientation;
		public P1021_Orientation preferredOrientation = P1021_Orientation.None;
		public bool setLocal = false;
		public SyvadexTextBoxAppearAnimation appearAnim;

		public GameObject[] TailBelow;
		public GameObject[] TailOnTop;
		public GameObject[] TailRight;
		public GameObject[] TailLeft;

		private void Awake() {
			rectTransform = GetComponent<RectTransform>();
			// Size is cached once. Later resizes do not change how far the box moves.
			height = rectTransform.rect.height;
			width = rectTransform.rect.width;
			y = RaycastBlock.anchoredPosition.y;
			ActivateTail(TailBelow);
			CenterBox();
		}

		private void OnEnable() {
			// ForceOrientation has already reset and moved the box, so it is only reset and moved here
			// if it was not forced by that call. A second move would double the offset.
			if (forceOrientation != P1021_Orientation.None) {
				if (!hasForcedOrientation) {
					ResetBox();
					MoveBox(forceOrientation);
				}
			} else {
				ResetBox();
				MoveBox(P1021_Orientation.Up);
				ShowBox();
			}
			// Registers itself before subscribing. IsOverlapping skips its own Bounds.
			P1020_Obstacles.instance.AddGameWorldObstacle(Bounds);
			P1020_Obstacles.instance.onObstaclesChanged += CheckOverlap;
		}

		private void OnDisable() {
			if (P1020_Obstacles.instance != null && Bounds != null) {
				P1020_Obstacles.instance.RemoveGameWorldObstacle(Bounds);
				P1020_Obstacles.instance.onObstaclesChanged -= CheckOverlap;
			}
			// Cleared so the next OnEnable resets the box before applying the forced direction.
			hasForcedOrientation = false;
		}

		private void MoveBoxUp() {
			// Offsets add up. Each move must be undone by ResetBox before another, or the box
			// drifts by half a size each time. With height 200, Up adds 100 and ResetBox takes 100
			// away.
			Vector3 moveVector = new Vector3(0, (height / 2), 0);
			if (setLocal)
				transform.localPosition += moveVector;
			else
				transform.position += moveVector;
			ActivateTail(TailBelow);
			currentOrientation = P1021_Orientation.Up;
		}

		private void MoveBoxDown() {
			Vector3 moveVector = new Vector3(0, (height / 2), 0);
			if (setLocal)
				transform.localPosition -= moveVector;
			else
				transform.position -= moveVector;
			ActivateTail(TailOnTop);
			currentOrientation = P1021_Orientation.Down;
		}

		private void MoveBoxRight() {
			Vector3 moveVector = new Vector3((width / 2), 0, 0);
			if (setLocal)
				transform.localPosition += moveVector;
			else
				transform.position += moveVector;
			ActivateTail(TailLeft);
			currentOrientation = P1021_Orientation.Right;
		}

		private void MoveBoxLeft() {
			Vector3 moveVector = new Vector3((width / 2), 0, 0);
			if (setLocal)
				transform.localPosition -= moveVector;
			else
				transform.position -= moveVector;
			ActivateTail(TailRight);
			currentOrientation = P1021_Orientation.Left;
		}

		/// <summary>
		/// Undoes the current offset through the opposite move. The opposite move sets its own
		/// orientation, so it is overwritten with None afterwards.
		/// </summary>
		private void ResetBox() {
			switch (currentOrientation) {
				case P1021_Orientation.Up:
					MoveBoxDown();
					break;
				case P1021_Orientation.Down:
					MoveBoxUp();
					break;
				case P1021_Orientation.Left:
					MoveBoxRight();
					break;
				case P1021_Orientation.Right:
					MoveBoxLeft();
					break;
				case P1021_Orientation.None:
					break;
			}
			currentOrientation = P1021_Orientation.None;
		}

		private void MoveBox(P1021_Orientation _orientation) {
			switch (_orientation) {
				case P1021_Orientation.Up:
					MoveBoxUp();
					return;
				case P1021_Orientation.Down:
					MoveBoxDown();
					return;
				case P1021_Orientation.Left:
					MoveBoxLeft();
					return;
				case P1021_Orientation.Right:
					MoveBoxRight();
					break;
			}
		}

		private void CenterBox() {
			if (setLocal)
				transform.localPosition = Vector3.zero;
			Vector3 moveVector = new Vector3(0, (height / 2), 0);
			if (setLocal)
				transform.localPosition -= moveVector;
			else
				transform.position -= moveVector;
		}

		/// <summary>
		/// Compares only the first element of each array, so every tail array needs at least one
		/// element.
		/// </summary>
		private void ActivateTail(GameObject[] _tailToActivate) {
			foreach (GameObject g in TailBelow)
				g.SetActive(_tailToActivate[0] == TailBelow[0]);
			foreach (GameObject g in TailOnTop)
				g.SetActive(_tailToActivate[0] == TailOnTop[0]);
			foreach (GameObject g in TailRight)
				g.SetActive(_tailToActivate[0] == TailRight[0]);
			foreach (GameObject g in TailLeft)
				g.SetActive(_tailToActivate[0] == TailLeft[0]);
		}

		private void ShowBox() {
			P1021_Orientation current = FindPosition();
			if (appearAnim != null)
				appearAnim.PlayAppearAnimation(current);
		}

		private void CheckOverlap() {
			P1021_Orientation lastBounds = currentOrientation;
			P1021_Orientation currentOrient = FindPosition();
			if (lastBounds != currentOrientation) {
				if (appearAnim != null)
					appearAnim.PlayAppearAnimation(currentOrient);
			}
		}

		/// <summary>
		/// Tries the preferred direction, then Up, Right, Down and Left, and returns the first
		/// without overlap. If none is clear, it falls back to the preferred direction, or to Down.
		/// Each try leaves the box moved to the direction it tested.
		/// </summary>
		private P1021_Orientation FindPosition() {
			if (forceOrientation != P1021_Orientation.None)
				return forceOrientation;

			if (preferredOrientation != P1021_Orientation.None) {
				ResetBox();
				MoveBox(preferredOrientation);
				if (!IsOverlapping(Bounds)) {
					return preferredOrientation;
				}
			}

			ResetBox();
			MoveBox(P1021_Orientation.Up);
			if (!IsOverlapping(Bounds)) {
				return P1021_Orientation.Up;
			}

			ResetBox();
			MoveBox(P1021_Orientation.Right);
			if (!IsOverlapping(Bounds)) {
				return P1021_Orientation.Right;

			}

			ResetBox();
			MoveBox(P1021_Orientation.Down);
			if (!IsOverlapping(Bounds)) {
				return P1021_Orientation.Down;
			}

			ResetBox();
			MoveBox(P1021_Orientation.Left);
			if (!IsOverlapping(Bounds)) {
				return P1021_Orientation.Left;
			}

			if (preferredOrientation != P1021_Orientation.None) {
				ResetBox();
				MoveBox(preferredOrientation);
				return preferredOrientation;
			}

			ResetBox();
			MoveBox(P1021_Orientation.Down);
			return P1021_Orientation.Down;
		}

		/// <summary>
		/// Canvas obstacles are compared in screen space. Game-world obstacles are compared as
		/// world rects. Entries equal to _bounds are skipped so the box does not collide with
		/// itself.
		/// </summary>
		private bool IsOverlapping(RectTransform _bounds) {
			GetWorldCorners(_bounds);
			Rect canvasRect;
			Rect viewportRect;

			bool isInCanvasRects = false;
			foreach (RectTransform canvasObstacle in P1020_Obstacles.instance.CanvasObstacles) {
				if (canvasObstacle == _bounds)
					continue;
				canvasRect = GetScreenRectFromCanvas(canvasObstacle);
				viewportRect = GetScreenRectFromGameWorld(_bounds);

				if (canvasRect.Overlaps(viewportRect)) {
					isInCanvasRects = true;
					break;
				}
			}

			bool isInGameWorldRects = false;
			foreach (RectTransform gameWorldObstacle in P1020_Obstacles.instance.GameWorldObstacles) {
				if (gameWorldObstacle == _bounds)
					continue;
				canvasRect = GetWorldRect(gameWorldObstacle);
				viewportRect = GetWorldRect(_bounds);
				if (canvasRect.Overlaps(viewportRect)) {
					isInGameWorldRects = true;
					break;
				}
			}
			switch (isInCanvasRects || isInGameWorldRects) {
				case true:
					return true;
				default:
					return false;
			}
		}
		private static Rect GetWorldRect(RectTransform rectTransform) {
			Vector3[] worldSpaceCorners = GetWorldCorners(rectTransform);

			// GetWorldCorners returns bottom left, top left, top right, bottom right, so [3]-[0]
			// gives the width and [1]-[0] gives the height.
			Vector3 bottomLeft = worldSpaceCorners[0];
			Vector2 size = new Vector2(worldSpaceCorners[3].x - worldSpaceCorners[0].x, worldSpaceCorners[1].y - worldSpaceCorners[0].y);
			return new Rect(bottomLeft, size);
		}

		private Rect GetScreenRectFromGameWorld(RectTransform rectTransform) {
			Vector3[] screenSpaceCorners = GetScreenCornersFromGameWorld(rectTransform);
			Vector3 bottomLeft = screenSpaceCorners[0];
			Vector2 size = new Vector2(screenSpaceCorners[3].x - screenSpaceCorners[0].x, screenSpaceCorners[1].y - screenSpaceCorners[0].y);
			return new Rect(bottomLeft, size);
		}

		private Rect GetScreenRectFromCanvas(RectTransform rectTransform) {
			Vector3[] screenSpaceCorners = GetScreenCornersFromCanvas(rectTransform);
			Vector3 bottomLeft = screenSpaceCorners[0];
			Vector2 size = new Vector2(screenSpaceCorners[3].x - screenSpaceCorners[0].x, screenSpaceCorners[1].y - screenSpaceCorners[0].y);
			return new Rect(bottomLeft, size);
		}

		private static Vector3[] GetWorldCorners(RectTransform rectTransform) {
			Vector3[] corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);
			return corners;
		}

		private Vector3[] GetScreenCornersFromGameWorld(RectTransform rectTransform) {
			return GetWorldCorners(rectTransform).Select(GameWorldToScreenPoint).ToArray();
		}

		private Vector3[] GetScreenCornersFromCanvas(RectTransform rectTransform) {
			return GetWorldCorners(rectTransform).Select(CanvasToScreenPoint).ToArray();
		}

		private Vector3 GameWorldToScreenPoint(Vector3 worldPoint) {
			// Without a main camera every corner maps to zero, which gives an empty rect at the
			// origin.
			if (Camera.main == null) {
				return Vector3.zero;
			}
			return Camera.main.WorldToScreenPoint(worldPoint);
		}

		private Vector3 CanvasToScreenPoint(Vector3 worldPoint) {
			// A null camera treats world positions as screen positions, which holds for an overlay
			// canvas.
			return RectTransformUtility.WorldToScreenPoint(null, worldPoint);
		}

		public void ForceOrientation(P1021_Orientation _toForce) {
			hasForcedOrientation = true;
			forceOrientation = _toForce;
			ResetBox();
			MoveBox(_toForce);
			if (appearAnim != null)
				appearAnim.PlayAppearAnimation(_toForce);
		}

		public void PreferOrientation(P1021_Orientation _toPrefer) {
			preferredOrientation = _toPrefer;
			CheckOverlap();
		}

		public void Reorder() {
			preferredOrientation = GetReorderOrientation();
			CheckOverlap();
		}

		/// <summary>
		/// Cycles None, Up, Right, Down, Left and back to Up. A forced direction always wins.
		/// </summary>
		public P1021_Orientation GetReorderOrientation() {
			if (forceOrientation != P1021_Orientation.None)
				return forceOrientation;
			switch (currentOrientation) {
				case P1021_Orientation.None:
					return P1021_Orientation.Up;
				case P1021_Orientation.Up:
					return P1021_Orientation.Right;
				case P1021_Orientation.Right:
					return P1021_Orientation.Down;
				case P1021_Orientation.Down:
					return P1021_Orientation.Left;
				case P1021_Orientation.Left:
					return P1021_Orientation.Up;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}






	public class P1023_TextBoxObstacle : MonoBehaviour {
		/// <summary>
		/// Registers in Start so the P1020_Obstacles instance has been set in its Awake. If it is
		/// missing, the call throws.
		/// </summary>
		void Start() {
			RectTransform rect = GetComponent<RectTransform>();
			if (rect != null) {
				P1020_Obstacles.instance.AddCanvasObstacle(rect);
			}
		}

		void OnDestroy() {
			if (P1020_Obstacles.instance != null)
				P1020_Obstacles.instance.RemoveCanvasObstacle(GetComponent<RectTransform>());
		}
	}
}
