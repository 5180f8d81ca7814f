using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Shared state of the GWA app: the gateway shown and the connection being configured.
    /// </summary>
    public class APP2020_GwaAppModel : MonoBehaviour
    {
        public T2025_GWATileInstance currentGwaInstance;

        public string currentConfigConnectionID;
    }
}
