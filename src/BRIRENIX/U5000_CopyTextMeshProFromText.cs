/*
 * Mirrors a legacy UI Text into a TextMeshPro text, checking every frame.
 */
namespace BRIRENIX {
	using UnityEngine;
	using UnityEngine.UI;
	using TMPro;

	// Text Mesh Pro copy text thing.
	public class U5000_CopyTextMeshProFromText : MonoBehaviour {
		public Text text;
		public TextMeshProUGUI textMeshPro;

		private void Update() {
			// Assigns only when the two strings differ.
			if (text.text != textMeshPro.text)
				textMeshPro.text = text.text;
		}
	}
}
