using UnityEngine;

namespace Syvadex.UI
{
    /// <summary>
    /// Project localized Color reference. Preferably all colors within a project should use these references since this enables to change them all with ease.
    /// </summary>
    [CreateAssetMenu(fileName = "scrOb_Color", menuName = "Scriptable Objects/Color", order = 0)]
    public class Blueprint_Color : ScriptableObject
    {
        /// <summary>
        /// Shared colour asset; components copy its rgb and keep their own alpha.
        /// </summary>
        public Color color;
    }
}
