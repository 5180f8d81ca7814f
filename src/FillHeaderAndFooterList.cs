using System.Collections.Generic;
using System.Linq;
using Syvadex.PATTERNS;
using TMPro;
using UnityEngine;

/// <summary>
/// Implements header and footer functionality. Allows to split the listview items into categories specified by the given key and value.
/// </summary>
public abstract class FillHeaderAndFooterList<T, Tmodel, C> : FillCategorisedListView<T, Tmodel, C> where Tmodel : SearchableListModel<T>
{
	public GameObject footerPrefab;
	private ComponentPool<ASearchableListFooterInitialiser<T>> footerPool;
	/// <summary>
	/// Must be set, since CleanUp reparents stale footers under it.
	/// </summary>
	public GameObject footerPoolParent;
	// currently placed footers for repooling
	private List<ASearchableListFooterInitialiser<T>> currentFooters = new List<ASearchableListFooterInitialiser<T>>();
	// oldly placed footers kept for cleaning up
	private List<ASearchableListFooterInitialiser<T>> oldFooters = new List<ASearchableListFooterInitialiser<T>>();
	public int footerPoolItemsToPrepare = 20;
	/// <summary>
	/// Determines whether to create footers. True if initial footer value is no null.
	/// </summary>
	private bool createFooters;
	
	protected override void CreatePool()
	{
		base.CreatePool();
		createFooters = footerPrefab != null;
		if (createFooters) footerPool = new ComponentPool<ASearchableListFooterInitialiser<T>>(footerPoolItemsToPrepare, footerPrefab, footerPoolParent);
	}
	
	/// <summary>
	/// Calls base method and saves current footers in a save-place (private list variable oldFooters),
	/// puts all current footers back into the footerPool,
	/// and removes all elements from the currentFooters collection.
	/// </summary>
	override protected void ClearOldList()
	{
		base.ClearOldList();
		
		// Copied before clearing so CleanUp can find footers not reused.
		oldFooters = new List<ASearchableListFooterInitialiser<T>>(currentFooters);
		foreach (var lastFooter in currentFooters)
		{
			footerPool.PutPoolComponentBack(lastFooter);
		}
		currentFooters.Clear();
	}
	
	protected override void FillCategory(KeyValuePair<C, List<T>> _category)
	{
		// Base places the header and items first, so the footer lands after them.
		base.FillCategory(_category);
		
		if (!createFooters)
		{
			return;
		}
		
		var footerClone = footerPool.GetPoolComponent(listParent);
		// Uses the shared counter so the footer follows its category's items.
		footerClone.transform.SetSiblingIndex(createdEntries + 1);
		
		// set active
		if (activeEntriesAtStart != 0 && currentlyActiveEntries >= activeEntriesAtStart)
		{
			// leave inactive
			if (footerClone.gameObject.activeSelf)
			{
				// Footers past the start limit stay hidden and are not counted.
				footerClone.gameObject.SetActive(false);
			}
		}
		else
		{
			if (!footerClone.gameObject.activeSelf)
			{
				footerClone.gameObject.SetActive(true);
			}
			// assumption that it is inactive thus created anew, so that it can be activiated
			currentlyActiveEntries += 1;
		}

		footerClone.name = "listviewFooterItem_" + createdEntries;
		// The footer takes one slot in the shared entry counter.
		createdEntries += 1;
		currentFooters.Add(footerClone);
		FillFooter(_category.Value.ToArray(), footerClone);
	}
	
	/// <summary>
	/// Fills the footer with the entries of the current category. 
	/// </summary>
	/// <param name="_currentEntries">The entries of the category</param> 
	/// <param name="_currentInitialiser">The footer to use</param>
	protected virtual void FillFooter(T[] _currentEntries, ASearchableListFooterInitialiser<T> _currentInitialiser)
	{
		_currentInitialiser.InitialiseFooter(_currentEntries);
	}
	
	/// <summary>
	/// Calls base method and moves old footers that are not in the currentFooters collection back under the footer pool parent.
	/// </summary>
	protected override void CleanUp()
	{
		base.CleanUp();
		
		var FootersToRemove = oldFooters
			.Where(listElement => !currentFooters.Contains(listElement));
		foreach (var oldFooter in FootersToRemove)
		{
			oldFooter.transform.SetParent(footerPoolParent.transform);
		}

	}
}
