/*
 * Places a text box on one side of its anchor, choosing a side where its Bounds overlaps no
 * obstacle registered in P1020_Obstacles. Each side is an offset of half the box's height or width
 * from a centred position set in Awake. currentOrientation records the applied offset, so ResetBox
 * undoes the last offset before MoveBox applies a new one. While enabled, the box registers its
 * own Bounds as a world obstacle and reruns the search through CheckOverlap whenever an obstacle
 * is removed.
 */
namespace BRIRENIX {
	using System;
	using System.Linq; //https://docs.unity3d.com/ScriptReference/Linq.Enumerable.html
	using UnityEngine;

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
		/// <summary>
		/// True from a ForceOrientation call until the next OnDisable, telling OnEnable that the
		/// box has already been moved.
		/// </summary>
		private bool hasForcedOrientation = false;
		/// <summary>
		/// Side offset currently applied to the position; None means the box sits at its centred
		/// position.
		/// </summary>
		private P1021_Orientation currentOrientation;
		public P1021_Orientation preferredOrientation = P1021_Orientation.None;
		public bool setLocal = false;
		public SyvadexTextBoxAppearAnimation appearAnim;

		public GameObject[] TailBelow;
		public GameObject[] TailOnTop;
		public GameObject[] TailRight;
		public GameObject[] TailLeft;

		/// <summary>
		/// Size is read once here, so later size changes do not alter the offsets. Example with
		/// setLocal and height 100: CenterBox puts the box at local y -50, and the Up move in
		/// OnEnable adds 50, bringing it back to local y 0.
		/// </summary>
		private void Awake() {
			rectTransform = GetComponent<RectTransform>();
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
				// Unforced boxes start at Up, and ShowBox then runs the full search, which may
				// pick another side.
				ResetBox();
				MoveBox(P1021_Orientation.Up);
				ShowBox();
			}
			// Needs P1020_Obstacles.instance to exist already. The box's own Bounds is skipped by
			// its own IsOverlapping check but counts as an obstacle for every other box.
			P1020_Obstacles.instance.AddGameWorldObstacle(Bounds);
			P1020_Obstacles.instance.onObstaclesChanged += CheckOverlap;
		}

		private void OnDisable() {
			if (P1020_Obstacles.instance != null && Bounds != null) {
				P1020_Obstacles.instance.RemoveGameWorldObstacle(Bounds);
				P1020_Obstacles.instance.onObstaclesChanged -= CheckOverlap;
			}
			// forceOrientation itself stays set, so the next enable moves the box to that side
			// again.
			hasForcedOrientation = false;
		}

		/// <summary>
		/// Each move is the exact inverse of its opposite, which is what lets ResetBox return the
		/// box to the centred position. The tail switched on is on the opposite side, e.g.
		/// TailBelow for Up.
		/// </summary>
		private void MoveBoxUp() {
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
		/// Undoes the offset with the opposite move. With width 200 and the box at Right,
		/// MoveBoxLeft subtracts 100 and sets Left, which the last line then overwrites with None.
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

		/// <summary>
		/// None applies no move, leaving currentOrientation as the caller left it.
		/// </summary>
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

		/// <summary>
		/// With setLocal the box is first placed at the parent's origin, so the centred position is
		/// always half a height below it. Without setLocal it is half a height below wherever the
		/// box stood.
		/// </summary>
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
		/// Arrays are told apart by their first element, so every tail array needs at least one
		/// entry.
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

		/// <summary>
		/// The animation plays only when the search ends on a different side than before. A forced
		/// orientation returns without moving, so nothing plays.
		/// </summary>
		private void CheckOverlap() {
			P1021_Orientation lastOrientation = currentOrientation;
			P1021_Orientation currentOrient = FindPosition();
			if (lastOrientation != currentOrientation) {
				if (appearAnim != null)
					appearAnim.PlayAppearAnimation(currentOrient);
			}
		}

		/// <summary>
		/// Tries the preferred side, then Up, Right, Down and Left, keeping the first whose Bounds
		/// overlaps nothing. Each try really moves the box, so it ends at the returned side. If
		/// every side overlaps, it falls back to the preferred side, or to Down when none is set.
		/// Example: if preferred Left overlaps and Up is free, Up is returned.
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
		/// Canvas obstacles are mapped to the screen without a camera while Bounds goes through
		/// Camera.main, so both end up in screen coordinates. World obstacles are compared with
		/// Bounds by their world corners directly.
		/// </summary>
		private bool IsOverlapping(RectTransform _bounds) {
			GetWorldCorners(_bounds);
			Rect obstacleRect;
			Rect boundsRect;

			bool isInCanvasRects = false;
			foreach (RectTransform canvasObstacle in P1020_Obstacles.instance.CanvasObstacles) {
				if (canvasObstacle == _bounds)
					continue;
				obstacleRect = GetScreenRectFromCanvas(canvasObstacle);
				boundsRect = GetScreenRectFromGameWorld(_bounds);

				if (obstacleRect.Overlaps(boundsRect)) {
					isInCanvasRects = true;
					break;
				}
			}

			bool isInGameWorldRects = false;
			foreach (RectTransform gameWorldObstacle in P1020_Obstacles.instance.GameWorldObstacles) {
				if (gameWorldObstacle == _bounds)
					continue;
				obstacleRect = GetWorldRect(gameWorldObstacle);
				boundsRect = GetWorldRect(_bounds);
				if (obstacleRect.Overlaps(boundsRect)) {
					isInGameWorldRects = true;
					break;
				}
			}
			return isInCanvasRects || isInGameWorldRects;
		}
		/// <summary>
		/// Corners come as bottom-left, top-left, top-right, bottom-right. Width is therefore
		/// corner 3 minus corner 0 in x, and height is corner 1 minus corner 0 in y.
		/// </summary>
		private static Rect GetWorldRect(RectTransform rectTransform) {
			Vector3[] worldSpaceCorners = GetWorldCorners(rectTransform);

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
			if (Camera.main == null) {
				return Vector3.zero;
			}
			return Camera.main.WorldToScreenPoint(worldPoint);
		}

		/// <summary>
		/// With a null camera the point's x and y are used as screen coordinates, as for an overlay
		/// canvas.
		/// </summary>
		private Vector3 CanvasToScreenPoint(Vector3 worldPoint) {
			return RectTransformUtility.WorldToScreenPoint(null, worldPoint);
		}

		/// <summary>
		/// Moves the box and plays the animation at once. The flag stops OnEnable from adding the
		/// same offset a second time.
		/// </summary>
		public void ForceOrientation(P1021_Orientation _toForce) {
			hasForcedOrientation = true;
			forceOrientation = _toForce;
			ResetBox();
			MoveBox(_toForce);
			if (appearAnim != null)
				appearAnim.PlayAppearAnimation(_toForce);
		}

		/// <summary>
		/// The new preference is tried first by the search that runs right away.
		/// </summary>
		public void PreferOrientation(P1021_Orientation _toPrefer) {
			preferredOrientation = _toPrefer;
			CheckOverlap();
		}

		/// <summary>
		/// Steps to the next side clockwise and searches again with it preferred. Example: a box
		/// shown at Up now prefers Right; if Right overlaps, Up is tried next and may be kept.
		/// </summary>
		public void Reorder() {
			preferredOrientation = GetReorderOrientation();
			CheckOverlap();
		}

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
}
