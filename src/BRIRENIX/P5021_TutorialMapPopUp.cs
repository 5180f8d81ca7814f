/*
 * A tutorial box anchored to a tilemap cell. The cell comes from a serialized tile reference or
 * from ShowAt, and becomes a world position when the manager places the instance.
 */
using Syvadex.i18n;
using Syvadex.PopUps;
using Syvadex.UI;
using UnityEngine;

namespace BRIRENIX
{
    [System.Serializable]
    public class P5021_TutorialMapPopUp
        : P5020_TutorialBoxPopUp
    {
        [SerializeField]
        private T3010_TilePosition popUpPositionRef;
        [HideInInspector]
        public Vector3Int popUpPosition;

        public override void Show()
        {
            if (!CanShow())
                return;

            popUpPosition = popUpPositionRef.Get;
            OpenPopUp();
        }

        public void ShowAt(Vector3Int _position)
        {
            if (!CanShow())
                return;

            popUpPosition = _position;
            OpenPopUp();
        }

        public override Vector3 GetWorldPosition()
        {
            return M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(popUpPosition);
        }

        public override void SetInstance(GameObject _popUpInstance)
        {
            base.SetInstance(_popUpInstance);
            // The instance's root must carry a Canvas, which is given the main camera.
            instance.GetComponent<Canvas>().worldCamera = Camera.main;
        }
    }
}
