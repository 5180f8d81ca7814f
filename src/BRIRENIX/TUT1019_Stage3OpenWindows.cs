/*
 * Waits two frames after a level starts, then opens the object at EndUserPosition and raises the
 * end-user tutorial event.
 */
using System.Collections;
using UnityEngine;

namespace BRIRENIX
{
    public class TUT1019_Stage3OpenWindows : MonoBehaviour
    {
        public Transform EndUserPosition;

        private void OnEnable()
        {
            E1010_Events.OnLevelStart.Register(StartTutorial);
        }

        private void OnDisable()
        {
            E1010_Events.OnLevelStart.Unregister(StartTutorial);
        }

        void StartTutorial()
        {
    	    StartCoroutine(WaitAndShow());
        }

        /// <summary>
        /// The two null yields delay the pop-up by two frames after the level-start event.
        /// </summary>
        IEnumerator WaitAndShow()
        {
            yield return null;
            yield return null;
            ShowEndUserTutorial();
        }

        void ShowEndUserTutorial()
        {
            E1010_Events.OnOpenObjectAtWorldSpace.Invoke(EndUserPosition.position);
            APP1020_ApplicationEvents.ShowEndUserTutorial.Invoke();
        }
    }
}
