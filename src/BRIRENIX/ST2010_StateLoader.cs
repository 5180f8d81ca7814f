using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class ST2010_StateLoader : MonoBehaviour
    {
	    // The collider tilemap having state information encoded.
	    public Tilemap stateMap;

	    // The layer where connections are *actually* stored in the scene.
	    public Tilemap connectionMap;

	    protected bool loadState;

	    protected virtual void OnEnable()
	    {
		    E1010_Events.OnStageLoaded.Register(RefreshPaths);
	    }

	    protected virtual void OnDisable()
	    {
		    E1010_Events.OnStageLoaded.Unregister(RefreshPaths);
	    }

	    /// <summary>
	    /// Copies only connection tiles from the state map onto the real connection map. Other
	    /// encoded tiles are ignored.
	    /// </summary>
	    protected virtual void LoadState()
	    {
		    if (stateMap != null)
		    {
			    foreach (var position in stateMap.cellBounds.allPositionsWithin)
			    {
				    if (!stateMap.HasTile(position)) continue;
				    var tile = stateMap.GetTile(position);

				    // Only act on Connection Tiles.
				    if (!(tile is T1010_ConnectionTile)) continue;

				    // Transfer to connection map.
				    connectionMap.SetTile(position, tile);
			    }
		    }
	    }

	    /// <summary>
	    /// Sends a request to initialize all connections on the connection map.
	    /// </summary>
	    protected virtual void RefreshPaths()
	    {
		    // Nothing loads unless a subclass has set loadState before OnStageLoaded fires.
		    if (!loadState) return;
		    LoadState();
		    E1010_Events.InitExistingPaths.Invoke();
	    }
    }
}
