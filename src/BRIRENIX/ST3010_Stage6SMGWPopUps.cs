using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRIRENIX
{
    public class ST3010_Stage6SMGWPopUps : MonoBehaviour
    {
        public List<ST3020_Stage6SMGWPopUpInfo> PopUpInfos;

        public static ST3010_Stage6SMGWPopUps instance;
        // to prevent pop up displaying later into stages
        public static bool isReady;
        private void Awake()
        {
            foreach (var info in PopUpInfos)
            {
                info.Init();
            }
        }

        private void OnEnable()
        {
            // Only the first enabled instance becomes the static instance. A later one is ignored,
            // and its disable leaves instance alone.
            if (instance != null) return;
            instance = this;
            isReady = true;
        }

        private void OnDisable()
        {
            if (instance == this) instance = null;
        }

        public ST3020_Stage6SMGWPopUpInfo GetInfo(Vector3Int _position)
        {
            foreach (var info in PopUpInfos)
            {
                if (info.GetCell() == _position)
                    return info;
            }
            // An unknown cell falls back to the first entry. This throws if the list is empty.
            return PopUpInfos.First();
        }
    
    }
}
