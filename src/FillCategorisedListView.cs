using System.Collections.Generic;
using System.Linq;
using Syvadex.PATTERNS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Allows to split the listview items into categories (segments) by given key and value.
/// </summary>
public abstract class FillCategorisedListView<T, Tmodel, C> : FillListView<T, Tmodel> where Tmodel : SearchableListModel<T>
{
	/// <summary>
	/// Implements header functionality. Allows to split the listview items into categories specified by the given key and value.
	/// </summary>
	
	// the header prefab gameobject to be generated as header
	public GameObject headerPrefab;
	// pool of headers
	protected ComponentPool<ASearchableListHeaderInitialiser<C>> headerPool;
	/// <summary>
	/// Must be set, since CleanUp reparents stale headers under it.
	/// </summary>
	public GameObject headerPoolParent;
	// currently palced headers for repooling
	protected List<ASearchableListHeaderInitialiser<C>> currentHeaders = new List<ASearchableListHeaderInitialiser<C>>();
	// oldly placed headers kept for cleaning up
	protected List<ASearchableListHeaderInitialiser<C>> oldHeaders = new List<ASearchableListHeaderInitialiser<C>>();
	public int headerPoolItemsToPrepare = 20;
	/// <summary>
	/// Enumerates over specified type of elements categorised into specific categories. IEnumerable
	/// </summary>
	private IEnumerable<KeyValuePair<string, List<T>>> currentCategorisedList;
	/// <summary>
	/// Determines whether headers are to be created. True if initial header value is not null.
	/// </summary>
	protected bool createHeaders;

	/// <summary>
	/// A null result makes FillCategorisedList add nothing.
	/// </summary>
	protected abstract IEnumerable<KeyValuePair<C, List<T>>> CategoriseList();
	
	protected override void CreatePool()
	{
		base.CreatePool();
		
		createHeaders = headerPrefab != null;
		if (createHeaders) headerPool = new ComponentPool<ASearchableListHeaderInitialiser<C>>(headerPoolItemsToPrepare, headerPrefab, headerPoolParent);
	}
	
	/// <summary>
	/// Calls base method and saves current headers in a save-place (protected list variable oldHeaders),
	/// puts all current headers back into the headerPool,
	/// and removes all elements from the currentHeaders collection.
	/// </summary>
	protected override void ClearOldList()
	{
		base.ClearOldList();

		// Copied before the list is cleared so CleanUp can tell which headers were dropped.
		oldHeaders = new List<ASearchableListHeaderInitialiser<C>>(currentHeaders);
		foreach (var lastHeader in currentHeaders)
		{
			// Returned headers keep their parent and are only deactivated.
			headerPool.PutPoolComponentBack(lastHeader);
		}
		currentHeaders.Clear();
	}
	
	/// <summary>
	/// Calls ClearOldList and CleanUp methods, and FillCategorisedList method.
	/// </summary>
	override protected void RebuildList()
	{
		// Order matters: clearing first fills oldHeaders and pools headers, filling reuses them,
		// cleanup reparents the unused ones.
		ClearOldList();
		FillCategorisedList();
		CleanUp();
	}

	/// <summary>
	/// Categorises the list and fills each of the returned categories.
	/// </summary>
	protected virtual void FillCategorisedList()
	{
		var _categorisedList = CategoriseList();
		
		if (_categorisedList == null)
		{
			return;
		}

		foreach (var toBeFilledCategory in _categorisedList)
		{
			FillCategory(toBeFilledCategory);
		}
	}
	
	/// <summary>
	/// If true, header component is fetched from the header pool, sets it's sibling index,
	/// check whether GameObject is active, increases the number of currently active entries,
	/// sets the name of the updated entry to the name of the visible entry, increases the number of created entries,
	/// adds updated header to the list of currentHeader components, and fills the header of the visible list.
	/// Then calls FillList with the _category values.
	/// </summary>
	/// <param name="_category">Specified type of object with KeyValuePair <C, List<T>> </param>
	virtual protected void FillCategory(KeyValuePair<C, List<T>> _category)
	{
		if (createHeaders)
		{
			ASearchableListHeaderInitialiser<C> headerClone = headerPool.GetPoolComponent(listParent);
			// Index is one past the entries placed so far, keeping each header ahead of its
			// category items.
			headerClone.transform.SetSiblingIndex(createdEntries + 1);
			
			// set active
			if (activeEntriesAtStart != 0 && currentlyActiveEntries >= activeEntriesAtStart)
			{
				// leave inactive
				if (headerClone.gameObject.activeSelf)
				{
					// Beyond the start limit headers stay hidden; with activeEntriesAtStart at 0
					// the limit is off.
					headerClone.gameObject.SetActive(false);
				}
			}
			else
			{
				if (!headerClone.gameObject.activeSelf)
				{
					headerClone.gameObject.SetActive(true);
				}
				// assumption that it is inactive thus created anew, so that it can be activiated
				currentlyActiveEntries += 1;
			}

			headerClone.name = "listviewHeaderItem_" + createdEntries;
			// Headers share the counter with items, so later sibling indices follow. For example,
			// after 3 entries the header is named _3 and the counter becomes 4.
			createdEntries += 1;
			currentHeaders.Add(headerClone);
			FillHeader(_category.Key, headerClone);
		}

		// Items are filled after the header so they follow it in sibling order.
		FillList(_category.Value.ToArray());
	}
	
	/// <summary>
	/// Calls base method and moves old headers that are not in the currentHeaders collection back under the header pool parent.
	/// </summary>
	override protected void CleanUp()
	{
		base.CleanUp();
		
		var headersToRemove = oldHeaders
			.Where(listElement => !currentHeaders.Contains(listElement));
		foreach (var oldHeader in headersToRemove)
		{
			oldHeader.transform.SetParent(headerPoolParent.transform);
		}
	}
	
	/// <summary>
	/// Fills the current header. 
	/// </summary>
	/// <param name="_category">The category to fill</param> 
	/// <param name="_headerFiller">The header to use</param> 
	protected virtual void FillHeader(C _category, ASearchableListHeaderInitialiser<C> _headerFiller)
	{
		_headerFiller.InitialiseHeader(_category);
	}
}
