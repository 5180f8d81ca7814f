/*
 * A tutorial box placed on a UI anchor. Its position is the anchor's world position, the origin
 * when there is no anchor, or a point given to ShowAt. The instance is parented under the anchor
 * and uses this box's own prefab when one is set.
 */
using Syvadex.i18n;
using Syvadex.PopUps;
using Syvadex.UI;
using UnityEngine;

namespace BRIRENIX
{
    [System.Serializable]
    public class P5022_TutorialCanvasPopUp
        : P5020_TutorialBoxPopUp
    {
        [HideInInspector]
        public Vector3 popUpPosition;
        public GameObject popupAnchor;
        public GameObject prefab;

        public override void Show()
        {
            if (!CanShow())
                return;

            popUpPosition = popupAnchor == null ? Vector3.zero : popupAnchor.transform.position;
            OpenPopUp();
        }

        public void ShowAt(Vector3 _position)
        {
            if (!CanShow())
                return;

            popUpPosition = _position;
            OpenPopUp();
        }

        public override Vector3 GetWorldPosition()
        {
            return popUpPosition;
        }

        /// <summary>
        /// With no anchor this returns null, and the manager then parents the instance under
        /// itself.
        /// </summary>
        public override Transform GetParent()
        {
            return popupAnchor == null ? null : popupAnchor.transform;
        }

        public override GameObject GetPrefab()
        {
            return prefab;
        }
    }
}
