/*
 * Registry of the rectangles that text boxes must avoid, kept in two lists: canvas obstacles and
 * game-world obstacles. Removing either kind raises onObstaclesChanged so registered boxes
 * re-check their placement; adding one raises nothing.
 */
namespace BRIRENIX {
	using System.Collections.Generic;
	using System;
	using UnityEngine;
	using UnityEngine.UI;

	// Keeps track of the canvas and game world obstacles that text boxes should avoid.
	public class P1020_Obstacles : MonoBehaviour {
		public static P1020_Obstacles instance;
		public CanvasScaler scaler;
		public List<RectTransform> CanvasObstacles;
		public List<RectTransform> GameWorldObstacles;
		/// <summary>
		/// Starts as an empty delegate, so the remove methods can invoke it with no subscribers.
		/// </summary>
		public Action onObstaclesChanged =
				delegate () {
				};

		/// <summary>
		/// The lists are recreated before the instance check, so any lists set in the inspector are
		/// replaced. A second component keeps its own lists, but the first one stays the shared
		/// instance.
		/// </summary>
		private void Awake() {
			CanvasObstacles = new List<RectTransform>();
			GameWorldObstacles = new List<RectTransform>();
			if (instance == this)
				return;
			if (instance == null) {
				instance = this;
				return;
			}
			Debug.LogWarning("There are multiple instances of P1020_Obstacles in the Scene, this might lead to issues with text boxes.");
		}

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
}
