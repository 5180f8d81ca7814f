/*
 * Keeps stage6Selection active exactly when the stage6IsActive setting is on, applying it on
 * enable and on each settings-changed event while enabled.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;
using UnityEngine.UI;


using DG.Tweening;

using Syvadex;

namespace BRIRENIX.VIEW
{
    public class ST3030_Stage6SetStage6SelectionActive : MonoBehaviour
    {
        public GameObject stage6Selection;

        void OnEnable()
        {
            CheckIfActive();
            // Registered here and removed in OnDisable, so a disabled component gets no callbacks.
            E1010_Events.OnSettingsChanged.Register(CheckIfActive);
        }
        void OnDisable()
        {
            E1010_Events.OnSettingsChanged.Unregister(CheckIfActive);
        }

        public void CheckIfActive()
        {
            stage6Selection.SetActive(G3020_SettingsManager.GetSettings().stage6IsActive.Get());
        }
    }
}
