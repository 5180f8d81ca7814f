/*
 * Sets up a fade from opaque to transparent in the renderer's current colour when Invoke is
 * called, restarting the fade timer.
 */
using UnityEngine;

namespace BRIRENIX
{
	public class TUT1502_FadeOut : TUT1500_Fade
	{
		public void Invoke ()
		{
			StartColor = new Color(Renderer.color.r, Renderer.color.g, Renderer.color.b, 1.0f);
			EndColor = new Color(Renderer.color.r, Renderer.color.g, Renderer.color.b, 0.0f);
			elapsedTime = 0;
			fading = true;
		}

	}
}
