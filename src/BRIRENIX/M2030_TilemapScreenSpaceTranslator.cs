/*
 * Singleton that converts tile cells and world positions into UI coordinates. Cell inputs first go
 * to world space through the position tilemap. The UI-space path hands the work to a shared
 * utility along with the scaler's reference resolution. The canvas path computes the result itself
 * from the main camera's viewport, placing the origin at the screen centre.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class M2030_TilemapScreenSpaceTranslator : MonoBehaviour
    {
        public CanvasScaler scaler;

        public static M2030_TilemapScreenSpaceTranslator instance;

        void OnDestroy()
        {
            if (instance == this) instance = null;
        }

        /// <summary>
        /// The first instance becomes the static; a duplicate logs, destroys its own GameObject and
        /// returns.
        /// </summary>
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Debug.Log("Double Singleton - destroy "+gameObject.name);
                Destroy(gameObject);
                return;
            }
        }
    
        public Vector2 CellToUISpace(Vector3Int _tileCoordinate)
        {
            Vector3 worldPos = M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(_tileCoordinate);
            return WorldToUISpace(worldPos);
        }
    
        public Vector2 WorldToUISpace(Vector3 _worldPos)
        {
            return U1000_TilemapUtilities.CalculateWorldSpaceCanvasPosition(_worldPos, M2010_TilemapKeeper.GetPositionTilemap(), scaler.referenceResolution);

        }
    
        public Vector2 CellToCanvas(Vector3Int _tileCoordinate)
        {
            Vector3 worldPos = M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(_tileCoordinate);
            return WorldToCanvas(worldPos);
        }
    
        /// <summary>
        /// Example on a 1920x1080 screen with a reference width of 1600: canvasScaleX is 1600,
        /// widthFix is 0.5625 and canvasScaleY is 900; viewport (0.5, 0.5) becomes (800, 450),
        /// minus the half size (800, 450), which gives (0, 0).
        /// </summary>
        public Vector2 WorldToCanvas(Vector3 _worldPos)
        {
            // Viewport coordinates run from 0 at the bottom left to 1 at the top right of
            // Camera.main.
            Vector2 viewportPositionPercent = Camera.main.WorldToViewportPoint(_worldPos);
            float canvasScaleX = 0;
            float canvasScaleY = 0;
            float widthFix = 0;

            // In landscape the reference width is fixed and the height is scaled by the aspect
            // ratio; otherwise the reference height is fixed and the width is scaled, and a square
            // screen also takes the second branch, with a factor of 1.
            if (Screen.width > Screen.height)
            {
                canvasScaleX = scaler.referenceResolution.x;
                widthFix = Screen.height/(float)Screen.width;
                canvasScaleY = scaler.referenceResolution.x*widthFix;
            }
            else
            {
                widthFix = Screen.width / (float)Screen.height;
                canvasScaleY = scaler.referenceResolution.y;
                canvasScaleX = scaler.referenceResolution.y*widthFix;
            }
        
            Vector2 scaledViewport = new Vector2( 
                viewportPositionPercent.x * canvasScaleX, 
                viewportPositionPercent.y * canvasScaleY);

            Vector2 canvasSizeLayout = new Vector2( 
                canvasScaleX  /2, 
                canvasScaleY /2);

            // Subtracting half the canvas size moves the origin from the bottom-left corner to the
            // centre.
            return scaledViewport - canvasSizeLayout;
        }
    }
}
