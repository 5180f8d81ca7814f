/*
 * Slides a UI element from initialPosition to the canvas position of a tile cell using the
 * inherited onStart transition, passing OnMoveUIDone as the callback that subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class A1050_MoveUIToTile : SC1020_SmoothTransitioner
    {
        public RectTransform toMove;
        public Vector2 initialPosition;
        public Vector3Int tileCoordinate;
        public float animDuration;
        public RectTransform canvasTrans;

        public void MoveTile()
        {
            Vector2 movePosition = M2030_TilemapScreenSpaceTranslator.instance.CellToCanvas(tileCoordinate);
            
            onStart(OnMoveUIDone, initialPosition, animDuration, movePosition);
        }

        protected virtual void OnMoveUIDone() { }
    }
}
