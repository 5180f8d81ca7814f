/*
 * Spawns a point marker under the parent canvas, coloured by whether the result is correct, and
 * hands it the score callback, the start position, the duration, the target position and the
 * colour. The start position depends on which configured list holds the mission: some lists map to
 * fixed tile positions, others to the current position of an app view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class MI2040_MissionPointAnimation : MonoBehaviour
    {
        public float animationDuration = 1f;

        public GameObject PointPrefab;
        public Transform ParentCanvas;
        public CanvasScaler scaler;
        public RectTransform PointTarget;

        public Color correctColor = new Color(0.451f, 0.608f, 0.224f);
        public Color wrongColor = new Color(0.698f, 0.169f, 0.247f);
    
        public Canvas canvas;

        public T3010_TilePosition SMGWPosition;
        public T3010_TilePosition EMTPosition;

        public List<MI1030_Mission> SMGWMissions;
        public List<MI1030_Mission> EMTMissions;
        public List<MI1030_Mission> EMTAppMissions;
        public List<MI1030_Mission> GWAAppMissions;
        public List<MI1030_Mission> LVAppMissions;

        public void SendPoint(Action _callback, MI1030_Mission _mission, bool _isCorrect)
        {
            var pos = GetPos(_mission);

            var color = _isCorrect ? correctColor : wrongColor;

            var point = Instantiate(PointPrefab, ParentCanvas);
            point.GetComponent<SC1021_Point>().onStart(_callback, pos, animationDuration, PointTarget.position, color);
        }
    
        public Vector2 GetScreenPositionFromCanvas(Vector3 _position)
        {
            return U1000_TilemapUtilities.CalculateWorldSpaceCanvasPosition(_position, M2010_TilemapKeeper.GetPositionTilemap(),
                scaler.referenceResolution);
        }
    
        /// <summary>
        /// The lists are checked in order, so the first list holding the mission decides; EMT and
        /// EMTApp missions share EMTPosition, and a mission in no list starts at zero.
        /// </summary>
        public Vector3 GetPos(MI1030_Mission _mission)
        {
            if (SMGWMissions.Contains(_mission))
                return CellToLocalPoint(SMGWPosition.Get);
            if (EMTMissions.Contains(_mission))
                return CellToLocalPoint(EMTPosition.Get);
            if (EMTAppMissions.Contains(_mission))
                return CellToLocalPoint(EMTPosition.Get);
            // GWAAppMissions start from APP3010_EmtAppView's current position.
            if (GWAAppMissions.Contains(_mission))
                return CanvasToLocalPoint(APP3010_EmtAppView.GetCurrentPosition());
            if (LVAppMissions.Contains(_mission))
                return CanvasToLocalPoint(APP4010_EndUserAppView.GetCurrentPosition());
        
            return Vector3.zero;
        }

        /// <summary>
        /// Turns the cell into a world point on the position tilemap, then into canvas coordinates
        /// scaled to the reference resolution.
        /// </summary>
        public Vector3 CellToLocalPoint(Vector3Int _startPosition)
        {
            var map = M2010_TilemapKeeper.GetPositionTilemap();
            return GetScreenPositionFromCanvas(map.CellToWorld(_startPosition));
        }
    
        public Vector3 CanvasToLocalPoint(Vector3 _startPosition)
        {
            // With a null camera the world point is taken as a screen point, which the canvas
            // transform then converts into its local space.
            var screenPosition = RectTransformUtility.WorldToScreenPoint(null, _startPosition);

            return canvas.transform.InverseTransformPoint(screenPosition);
        }
    }
}
