using UnityEngine;

namespace Syvadex.PATTERNS
{
    /// <summary>
    /// On a list row prefab: fills the row from one entry.
    /// </summary>
    public abstract class ASearchableListEntryInitialiser<T> : MonoBehaviour
    {
        public abstract void InitialiseEntry(T _content);
    }
}
