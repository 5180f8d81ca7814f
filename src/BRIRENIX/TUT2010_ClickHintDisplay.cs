/*
 * Displays one click-hint animation on the canvas over a tile cell. It responds to show and hide
 * events and moves the hint whenever the camera changes. The hint starts hidden on enable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class TUT2010_ClickHintDisplay : MonoBehaviour
    {
        public RectTransform ClickAnimatorTransform;
        public CanvasScaler scaler;
        private Vector3Int position;

        private void OnEnable()
        {
            E1010_Events.ShowClickHint.Register(ShowClickHint);
            E1010_Events.HideClickHint.Register(HideClickHint);
            // Camera changes reposition the hint at the stored cell, whether the hint is visible
            // or not.
            E1010_Events.OnCameraChanged.Register(SetPosition);
            HideClickHint();
        }

        private void OnDisable()
        {
            E1010_Events.ShowClickHint.Unregister(ShowClickHint);
            E1010_Events.HideClickHint.Unregister(HideClickHint);
            E1010_Events.OnCameraChanged.Unregister(SetPosition);
        }

        /// <summary>
        /// Showing the same cell again while the hint is visible returns early. A new cell, or a
        /// hidden hint, stores the cell, activates the hint and places it.
        /// </summary>
        private void ShowClickHint(Vector3Int _position)
        {
            if (position == _position && ClickAnimatorTransform.gameObject.activeSelf)
            {
                return;
            }

            position = _position;
            ClickAnimatorTransform.gameObject.SetActive(true);
            SetPosition();
        }

        /// <summary>
        /// Converts the stored cell on the position tilemap into an anchored position, using the
        /// canvas scaler's reference resolution.
        /// </summary>
        private void SetPosition()
        {
            ClickAnimatorTransform.anchoredPosition = U1000_TilemapUtilities.CalculateTileCanvasPosition(position,
                M2010_TilemapKeeper.GetPositionTilemap(), scaler.referenceResolution);
        }

        private void HideClickHint()
        {
            ClickAnimatorTransform.gameObject.SetActive(false);
        }
    }
}
