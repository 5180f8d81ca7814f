/*
 * On every camera change it invokes the shared obstacles' change callback, so that callback's
 * listeners run again after the camera moves or zooms.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class P5050_ReorderPopupsOnZoomChange
        : MonoBehaviour
    {
        private void OnEnable()
        {
            E1010_Events.OnCameraChanged.Register(CheckOverlap);
        }
        private void OnDisable()
        {
            E1010_Events.OnCameraChanged.Unregister(CheckOverlap);
        }

        private void CheckOverlap()
        {
            P1020_Obstacles.instance.onObstaclesChanged.Invoke();
        }
    }
}
