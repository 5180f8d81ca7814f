/*
 * Shows GameObjectToSet only while the current stage number is listed in stagesToActivateIn,
 * checking on enable and on each stage-loaded event while enabled.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;
using UnityEngine.UI;

using System;
using System.Linq;

using DG.Tweening;

using Syvadex;

namespace BRIRENIX.VIEW
{
    public class ST3040_ActivateObjectDependingOfStage : MonoBehaviour
    {
        public List<int> stagesToActivateIn;
        public GameObject GameObjectToSet;

        void OnEnable()
        {
            E1010_Events.OnStageLoaded.Register(CheckIfActive);
            CheckIfActive();
        }
        void OnDisable()
        {
            E1010_Events.OnStageLoaded.Unregister(CheckIfActive);
        }

        void CheckIfActive()
        {
            // For example, with stagesToActivateIn {2, 5} and current stage 5 the object is shown;
            // at stage 3 it is hidden.
            var isActive = (stagesToActivateIn.Contains(ST4100_StageManager.GetCurrentStage().stageNumber));
            if (GameObjectToSet.activeSelf != isActive)
                GameObjectToSet.SetActive(isActive);
        }
    }
}
