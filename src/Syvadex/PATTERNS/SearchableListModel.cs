using Syvadex.Events;
using UnityEngine;

namespace Syvadex.PATTERNS
{
    /// <summary>
    /// Asset holding the entries a list view shows; SetList replaces them and tells the views.
    /// </summary>
    public class SearchableListModel<T> : ScriptableObject
    {
        [SerializeField]
        private T[] currentList = new T[0];
        private SyvadexEvent listChanged;

        public T[] CurrentList => currentList;
        public SyvadexEvent onListChanged => listChanged ??= new SyvadexEvent();

        public void SetList(T[] _list)
        {
            currentList = _list ?? new T[0];
            onListChanged.Invoke();
        }
    }
}
