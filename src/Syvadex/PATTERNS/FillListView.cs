using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Syvadex.PATTERNS
{
    /// <summary>
    /// Shows the model's entries as pooled rows under listParent and rebuilds them whenever the
    /// model's list changes. Rows beyond activeEntriesAtStart (0: no limit) stay hidden.
    /// </summary>
    public abstract class FillListView<T, Tmodel> : MonoBehaviour where Tmodel : SearchableListModel<T>
    {
        #region Fields
        public Tmodel model;
        public GameObject entryPrefab;
        public Transform listParent;
        /// <summary>
        /// Optional: rows no longer used are moved under it.
        /// </summary>
        public GameObject entryPoolParent;
        public int entryPoolItemsToPrepare = 20;
        public int activeEntriesAtStart;

        protected ComponentPool<ASearchableListEntryInitialiser<T>> entryPool;
        protected List<ASearchableListEntryInitialiser<T>> currentEntries = new List<ASearchableListEntryInitialiser<T>>();
        protected List<ASearchableListEntryInitialiser<T>> oldEntries = new List<ASearchableListEntryInitialiser<T>>();
        protected int createdEntries;
        protected int currentlyActiveEntries;
        private bool poolCreated;
        #endregion

        #region Unity
        protected virtual void OnEnable()
        {
            if (!poolCreated)
            {
                poolCreated = true;
                CreatePool();
            }
            if (model == null) return;
            model.onListChanged.Register(RebuildList);
            RebuildList();
        }

        protected virtual void OnDisable()
        {
            if (model != null) model.onListChanged.Unregister(RebuildList);
        }
        #endregion

        #region List
        protected virtual void CreatePool()
        {
            if (listParent == null) listParent = transform;
            if (entryPrefab != null)
                entryPool = new ComponentPool<ASearchableListEntryInitialiser<T>>(entryPoolItemsToPrepare, entryPrefab, entryPoolParent);
        }

        protected virtual void RebuildList()
        {
            ClearOldList();
            FillList(model.CurrentList);
            CleanUp();
        }

        /// <summary>
        /// Puts the shown rows back into the pool (kept, inactive, under their parent) and resets
        /// the counters.
        /// </summary>
        protected virtual void ClearOldList()
        {
            oldEntries = new List<ASearchableListEntryInitialiser<T>>(currentEntries);
            foreach (var entry in currentEntries) entryPool.PutPoolComponentBack(entry);
            currentEntries.Clear();
            createdEntries = 0;
            currentlyActiveEntries = 0;
        }

        protected virtual void FillList(T[] _source)
        {
            if (_source == null || entryPool == null) return;
            foreach (var entry in _source) CreateEntry(entry);
        }

        /// <summary>
        /// Moves rows that were not reused under entryPoolParent, if one is set.
        /// </summary>
        protected virtual void CleanUp()
        {
            if (entryPoolParent == null) return;
            foreach (var oldEntry in oldEntries.Where(e => !currentEntries.Contains(e)))
                oldEntry.transform.SetParent(entryPoolParent.transform);
        }

        /// <summary>
        /// Takes a row from the pool, places it after the rows so far and fills it.
        /// </summary>
        protected void CreateEntry(T _entry)
        {
            var entryClone = entryPool.GetPoolComponent(listParent);
            // Same placement as the category headers and footers: one past the rows so far.
            entryClone.transform.SetSiblingIndex(createdEntries + 1);
            bool show = activeEntriesAtStart == 0 || currentlyActiveEntries < activeEntriesAtStart;
            if (entryClone.gameObject.activeSelf != show) entryClone.gameObject.SetActive(show);
            if (show) currentlyActiveEntries += 1;
            entryClone.name = "listviewItem_" + createdEntries;
            createdEntries += 1;
            currentEntries.Add(entryClone);
            entryClone.InitialiseEntry(_entry);
        }
        #endregion
    }
}
