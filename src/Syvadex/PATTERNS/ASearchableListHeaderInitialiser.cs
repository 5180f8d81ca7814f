using UnityEngine;

namespace Syvadex.PATTERNS
{
    /// <summary>
    /// On a category header prefab: fills the header from its category.
    /// </summary>
    public abstract class ASearchableListHeaderInitialiser<C> : MonoBehaviour
    {
        public abstract void InitialiseHeader(C _category);
    }
}
