namespace BRIRENIX {
	using System.Collections;
	using UnityEngine;
	using UnityEngine.UI;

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
}
