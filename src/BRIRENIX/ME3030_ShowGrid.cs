/*
 * On enable, asks for the grid to be shown and relays the grid-shown event to an inspector
 * UnityEvent while enabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BRIRENIX
{
    public class ME3030_ShowGrid : MonoBehaviour
    {
        public UnityEvent OnGridShowDone = new UnityEvent();

        private void OnEnable()
        {
            E1010_Events.OnShowGrid.Invoke();
            E1010_Events.OnGridShown.Register(OnGridShown);
        }

        private void OnDisable()
        {
            E1010_Events.OnGridShown.Unregister(OnGridShown);
        }

        private void OnGridShown()
        {
            OnGridShowDone.Invoke();
        }

    }

}
