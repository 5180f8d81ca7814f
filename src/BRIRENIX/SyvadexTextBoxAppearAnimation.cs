/*
 * Plays a text box's appear animation: it hides the box, waits two frames, moves the pivot to the
 * edge the orientation names and grows the box out from that edge while fading it in.
 */
namespace BRIRENIX {
	using System.Collections;
	using UnityEngine;
	using UnityEngine.Events;
	using DG.Tweening;

	public class SyvadexTextBoxAppearAnimation : MonoBehaviour {
		public CanvasGroup toFade;
		public RectTransform toScale;
		public UnityEvent OnDone;

		public void PlayAppearAnimation(P1021_Orientation _orientation) {
			if (!gameObject.activeInHierarchy)
				return;
			// A repeated call restarts the sequence instead of running a second copy beside it.
			StopAllCoroutines();
			StartCoroutine(WaitAndAnimate(_orientation));
		}

		private IEnumerator WaitAndAnimate(P1021_Orientation _orientation) {
			toFade.alpha = 0;
			yield return null;
			yield return null;
			switch (_orientation) {
				case P1021_Orientation.Up:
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
			// OnDone fires when the 0.3 s scale tween ends, while the 0.5 s fade is still running.
			yield return new WaitForSeconds(0.3f);
			OnDone.Invoke();
		}

		/// <summary>
		/// Shifts localPosition by the pivot change times the rect size so the box keeps its place:
		/// pivot (0.5, 0.5) to (0.5, 0) on a 200x100 rect lowers localPosition by 50.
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
}
