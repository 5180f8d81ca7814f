/*
 * Ties a UI toggle to one stage number. After each stage load it sets the toggle, one frame later,
 * to on only when its Level matches the current stage number and its group already has a toggle
 * on; otherwise it sets it off. SetStageActive switches its own list of objects together.
 */
#region NameSpaces

using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace BRIRENIX
{
    public class ST4101_StageSpecific : MonoBehaviour
    {
        public int Level;
        public GameObject[] StageSpecifics;
        public Toggle Toggle;

        public ToggleGroup group;
        #region MonoBehaviour

        private void OnEnable()
        {
            E1010_Events.OnStageLoaded.Register(StageLoaded);
        }

        private void OnDisable()
        {
            E1010_Events.OnStageLoaded.Unregister(StageLoaded);
        }

        #endregion

        #region privateMethods

        private static int GetCurrentStage()
        {
            return ST4100_StageManager.GetCurrentStage().stageNumber;
        }

        public void SetStageActive(bool value)
        {
            foreach (GameObject g in StageSpecifics)
            {
                g.SetActive(value);
            }
        }

        private void StageLoaded()
        {

            // With no group, or a group where every toggle is off, the toggle is always set off.
            if(group != null && group.AnyTogglesOn())
            {
                StartCoroutine(WaitAndSetToggle(Level == GetCurrentStage()));
                return;
            }
            StartCoroutine(WaitAndSetToggle(false));
        }

        private IEnumerator WaitAndSetToggle(bool _isOn)
        {
            yield return null;
            SetToggle(_isOn);
        }

        public void SetToggle(bool _isOn)
        {
            if (Toggle != null)
            {
                Toggle.isOn = _isOn;
            }
        }

        #endregion
    }
}
