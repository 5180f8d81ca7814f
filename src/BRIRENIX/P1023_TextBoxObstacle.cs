/*
 * Registers this object's RectTransform as a canvas obstacle on Start and withdraws it when the
 * object is destroyed.
 */
namespace BRIRENIX {
	using UnityEngine;

	public class P1023_TextBoxObstacle : MonoBehaviour {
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
