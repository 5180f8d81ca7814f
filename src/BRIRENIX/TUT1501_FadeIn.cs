/*
 * Each time the object is enabled, sets up a fade from transparent to opaque in the renderer's
 * current colour and restarts the fade timer.
 */
using UnityEngine;

namespace BRIRENIX
{
	public class TUT1501_FadeIn : TUT1500_Fade
	{
		// Use this for initialization
		void OnEnable ()
		{
			StartColor = new Color(Renderer.color.r, Renderer.color.g, Renderer.color.b, 0.0f);
			EndColor = new Color(Renderer.color.r, Renderer.color.g, Renderer.color.b, 1.0f);
			elapsedTime = 0;
			fading = true;
		}

	}
}
