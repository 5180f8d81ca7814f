// Stand-in for Doozy's popup database in Doozy.Engine.Settings (small working replacement; not the vendor's code).
using System.Collections.Generic;
using UnityEngine;

namespace Doozy.Engine.Settings
{
    // The popup prefabs by name, as Doozy's settings hold them; the host fills it when it builds a scene.
    public static class UIPopupDatabase
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // _prefab must carry a UIPopup; registering a name again replaces its prefab.
        public static void Add(string _popupName, GameObject _prefab) => prefabs[_popupName] = _prefab;

        public static GameObject Get(string _popupName)
            => prefabs.TryGetValue(_popupName, out var prefab) && prefab != null ? prefab : null;
    }
}
