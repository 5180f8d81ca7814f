/*
 * Eases a point from start to target over a duration, adding frame time to a counter the caller
 * keeps.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class AnimationUtilities
    {


        public static Vector3 SmoothTransitionFromAtoB(Vector3 StartPosition, Vector3 TargetPosition,float AnimationDuration , ref float AnimatedTime)
        {
            AnimatedTime += Time.deltaTime;
            float t = AnimatedTime / AnimationDuration;
            // Smootherstep 6t⁵−15t⁴+10t³, applied twice for a steeper ease.
            t = Mathf.Pow(t, 3) * (t * (6f * t - 15f) + 10f);
            t = Mathf.Pow(t, 3) * (t * (6f * t - 15f) + 10f);
            return AnimatedTime < AnimationDuration ? Vector3.Lerp(StartPosition, TargetPosition, t) : TargetPosition;
        }
    }
}
