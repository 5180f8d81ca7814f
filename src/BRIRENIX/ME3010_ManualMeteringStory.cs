/*
 * Runs a linear tutorial sequence. On enable it queues the inspector-configured states and
 * activates the first one. Each NextState call deactivates the current state and activates the
 * next. After the last state it closes the legend and the mission log and raises the stage-done
 * and load-next-stage events. NextState is handed to each state as a callback, so closing a popup
 * can advance the story.
 */
using System;
using System.Collections.Generic;
using Doozy.Engine;
using Syvadex.PopUps;
using UnityEngine;

namespace BRIRENIX
{
    public class ME3010_ManualMeteringStory : MonoBehaviour
    {
        public List<Stage1State> states = new List<Stage1State>();
        
        private Queue<Stage1State> stateQueue = new Queue<Stage1State>();
        private Stage1State currentState;


        private void OnEnable()
        {
            // Rebuilding the queue on each enable restarts the sequence from the first state.
            stateQueue.Clear();
            currentState = null;
            foreach(var state in states)
            {
                stateQueue.Enqueue(state);
            }

            NextState();
        }

        public void NextState()
        {
            // An inactive object does nothing. A finished run, or an empty states list, also does
            // nothing, so LoadNextStage fires at most once per enable.
            if (!gameObject.activeInHierarchy || (stateQueue.Count == 0 && currentState == null)) return;

            // Deactivating unregisters the popup callback before hiding, so the hide does not call
            // NextState a second time.
            currentState?.SetState(false, NextState);

            if (stateQueue.Count == 0)
            {
                // Clearing the current state before loading the next stage makes later calls stop
                // at the guard above.
                currentState = null;
                LoadNextStage();
                return;
            }

            currentState = stateQueue.Dequeue();
            currentState.SetState(true, NextState);
        }

        private void LoadNextStage()
        {
            E1010_Events.CloseLegend.Invoke();
            E1010_Events.CloseMissionLog.Invoke();
            E1010_Events.OnStageDone.Invoke();
            E1010_Events.OnLoadNextStage.Invoke();
        }
    }

    /// <summary>
    /// Serializable so that states can be edited as a list in the inspector.
    /// </summary>
    [Serializable]
    public class Stage1State
    {
        public List<GameObject> ObjectsToActivate = new List<GameObject>();
        public GameObject PrefabToActivate;
        public P2020_TutorialDoozyPopUp popUp;
        public P5021_TutorialMapPopUp mapPopup;
        public P5022_TutorialCanvasPopUp canvasPopup;
        public bool NextStateOnPopUpClose = true;

        public void SetState(bool _isActive, Action _callback)
        {
            for (int i = 0; i < ObjectsToActivate.Count; i++)
            {
                ObjectsToActivate[i].SetActive(_isActive);
            }
            // The prefab is not toggled directly; only its name is passed through the event.
            if(PrefabToActivate != null) { E1010_Events.ActivateGameObject.Invoke(_isActive, PrefabToActivate.name); }
            
            // A state can show several popups; each registers the same callback, so the first one
            // hidden advances the story.
            if (!string.IsNullOrWhiteSpace(popUp.popUpName))
            {
                ShowPopUp(popUp, _isActive, _callback);
            }
            if (mapPopup.CanShow())
            {
                ShowPopUp(mapPopup, _isActive, _callback);
            }
            if (canvasPopup.CanShow())
            {
                ShowPopUp(canvasPopup, _isActive, _callback);
            }
        }

        private void ShowPopUp(Syvadex.PopUps.ASyvadexPopUp _popUp, bool _isActive, Action _callback)
        {
            if (_isActive) _popUp.Show();
            // With NextStateOnPopUpClose off, closing the popup does not advance, and something
            // else must call the public NextState.
            if(NextStateOnPopUpClose && _isActive)
                _popUp.onHidePopUp.Register(_callback);
            else
                _popUp.onHidePopUp.Unregister(_callback);
            if (!_isActive) _popUp.Hide();
        }
    }
}
