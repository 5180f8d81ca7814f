using UnityEngine;

namespace Syvadex.PATTERNS
{
    /// <summary>
    /// On a category footer prefab: fills the footer from the entries of its category.
    /// </summary>
    public abstract class ASearchableListFooterInitialiser<T> : MonoBehaviour
    {
        public abstract void InitialiseFooter(T[] _entries);
    }
}
