using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// The EMT tile the app was last opened for.
    /// </summary>
    public class APP1040_AppModel : MonoBehaviour
    {
        public T20231_EMTStage1to5TileInstance currentEmtInstance;
    }
}
