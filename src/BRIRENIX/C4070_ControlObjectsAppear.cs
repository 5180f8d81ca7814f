/*
 * On level start, swaps the closed garage door for the open one if the current stage number is in
 * stagesToAppearIn. This happens at most once per component.
 */
using BRIRENIX;
using System.Collections.Generic;
using UnityEngine;

namespace BRIRENIX
{
    public class C4070_ControlObjectsAppear : MonoBehaviour
    {
        public GameObject GarageDoor;
        public GameObject GarageDoorOpen;
        public List<int> stagesToAppearIn;


        private bool hasAppeared = false;

        private void OnEnable()
        {
            E1010_Events.OnLevelStart.Register(ControlAppear);
            Debug.Log("OnEnable " + name);
        }

        private void OnDisable()
        {
            E1010_Events.OnLevelStart.Unregister(ControlAppear);
        }

        private void ControlAppear()
        {
            // hasAppeared is checked first, so later level starts skip the stage lookup. OnDisable
            // does not reset it, so the door is never closed again.
            if (!hasAppeared && stagesToAppearIn.Contains(ST4100_StageManager.GetCurrentStage().stageNumber))
            {
                OpenGarageDoor();
                hasAppeared = true;
            }
        }

        private void OpenGarageDoor()
        {
            GarageDoor.SetActive(false);
            GarageDoorOpen.SetActive(true);
        }
    }
}
