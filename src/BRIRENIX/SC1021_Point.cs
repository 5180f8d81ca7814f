/*
 * A flying score point: onStart hands the callback, start position and duration to the
 * smooth-transition base class, along with the target converted through screen space into this
 * object's local coordinates, and then tints the background. On arrival the base handling runs
 * first, and then the object destroys itself.
 */
using System;
using BRIRENIX;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class SC1021_Point : SC1020_SmoothTransitioner
    {
        public Image icon_pointBG;

        public void onStart(System.Action onPointReachedTargPos, Vector3 startPos, float animDuration, Vector3 targPos, Color _pointColor)
        {
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(null, targPos);

            base.onStart(onPointReachedTargPos, startPos, animDuration, transform.InverseTransformPoint(screenPoint));


            icon_pointBG.color = _pointColor;
        }

        protected override void PointReachedTargetPosition()
        {
            base.PointReachedTargetPosition();
            Destroy(gameObject);
        }

    }
}
