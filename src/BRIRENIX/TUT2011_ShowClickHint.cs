/*
 * Scene hook that raises the click-hint events for one tile position, either on enable, on disable
 * or when called from elsewhere.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class TUT2011_ShowClickHint : MonoBehaviour
    {
        public bool ShowOnEnable;
        public bool HideOnDisable;
        public T3010_TilePosition position;

        private void OnEnable()
        {
            if (ShowOnEnable)
            {
                ShowClickHint();
            }
        }

        private void OnDisable()
        {
            if (HideOnDisable)
            {
                HideClickHint();
            }
        }

        public void ShowClickHint()
        {
            E1010_Events.ShowClickHint.Invoke(position.Get);
        }

        public void HideClickHint()
        {
            E1010_Events.HideClickHint.Invoke();
        }
    }
}
