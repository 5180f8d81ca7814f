/*
 * Owns the ordered stage list and the current stage, which it exposes statically to other
 * components. Stages change either by name through OnLoadStage or by advancing through
 * OnLoadNextStage. Both paths go through LoadStage. LoadStage moves the active flag, hides other
 * stages' specific objects unless the new stage shares them, and shows the new stage's objects.
 * One frame later it enables the new stage's object tile instances and raises OnStageLoaded.
 */
#region NameSpaces

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class ST4100_StageManager : MonoBehaviour
    {
        public List<BRIRENIXStage> stages = new List<BRIRENIXStage>();

        /// <summary>
        /// Static so that display components can read it without a reference; Awake sets it to the
        /// first stage.
        /// </summary>
        private static BRIRENIXStage currentStage;

        private static int stageCount;

        public UI2010_Restart successPopUp;

        #region MonoBehaviour

        private void Awake()
        {
            currentStage = stages.First();
            stageCount = stages.Count;
            DeactivateAll();
        }

        private void OnEnable()
        {
            E1010_Events.OnLoadStage.Register(LoadStageDirectly);
            E1010_Events.OnLoadNextStage.Register(LoadNextStage);
        }

        private void OnDisable()
        {
            E1010_Events.OnLoadStage.Unregister(LoadStageDirectly);
            E1010_Events.OnLoadNextStage.Unregister(LoadNextStage);
        }

        #endregion

        #region privateMethods

        public static BRIRENIXStage GetCurrentStage()
        {
            // Before Awake has run, callers get a placeholder stage numbered -1 and named
            // "default", which is then cached in currentStage.
            return currentStage ?? (currentStage = new BRIRENIXStage
            {
                stageNumber = -1,
                stageName = "default"
            });
        }

        public static int GetStageCount()
        {
            // The count leaves out the last listed stage when the stage-6 setting is off; for
            // example, 6 stages give 5.
            return G3020_SettingsManager.GetSettings().stage6IsActive.Get() ? stageCount : stageCount - 1;
        }


        private void LoadStage(BRIRENIXStage _newStage)
        {
            currentStage.isActive = false;
            currentStage = _newStage;
            _newStage.isActive = true;

            // Objects shared between the new stage and another stage are skipped here, so they are
            // not switched off and back on.
            foreach (GameObject parent in stages.Where(stage => stage != _newStage)
                                                .SelectMany(stage => stage.StageSpecfificObjects))
            {
                if (!_newStage.StageSpecfificObjects.Contains(parent))
                {
                    parent.SetActive(false);
                }
            }

            foreach (GameObject parent in _newStage.StageSpecfificObjects)
            {
                if (!parent.activeSelf)
                {
                    parent.SetActive(true);
                }
            }

            // Stops any tile activation still waiting from an earlier switch, so only the newest
            // stage's tiles get enabled.
            StopAllCoroutines();
            StartCoroutine(WaitAndActivateObjectTiles(_newStage.tilesToActivate));
        }


        private IEnumerator WaitAndActivateObjectTiles(List<T1020_ObjectTile> _tiles)
        {
            // Because of this one-frame wait, OnStageLoaded listeners run a frame after LoadStage
            // returns, with the tile instances already enabled.
            yield return null;
            foreach (T1020_ObjectTile tile in _tiles)
            {
                foreach (T2020_ObjectTileInstance instance in M1010_ObjectTileInstances.instance.GetObjectInstances(
                    tile))
                {
                    instance.SetActive(true);
                }
            }

            E1010_Events.OnStageLoaded.Invoke();
        }

        public void LoadStageDirectly(string _name)
        {
            // First throws InvalidOperationException when no stage has this name.
            BRIRENIXStage stage = stages.First(stage => stage.stageName == _name);

            LoadStage(stage);
            E1010_Events.OnMapChange.Invoke();
            E1010_Events.OnStageLoadInstantly.Invoke(stage);
        }


        /// <summary>
        /// Walks the list until it finds the active stage, then loads the stage after it. For
        /// example, with stages A, B, C and B active, B is cleared and C is loaded. If the active
        /// stage is last, or none is active, the loop ends without returning and the first stage is
        /// loaded.
        /// </summary>
        private void LoadNextStage()
        {
            E1010_Events.CloseAllWindows.Invoke();
            bool skip = false;
            BRIRENIXStage firstStage = stages.First();
            foreach (BRIRENIXStage stage in stages)
            {
                if (skip)
                {
                    if (stage.resetBeforeOpen)
                    {
                        E1010_Events.Reset.Invoke();
                    }

                    LoadStage(stage);
                    if (stage.changesMap)
                    {
                        E1010_Events.OnMapChange.Invoke();
                    }

                    return;
                }

                if (stage.isActive)
                {
                    stage.isActive = false;
                    skip = true;
                }
            }

            if (firstStage.resetBeforeOpen)
            {
                E1010_Events.Reset.Invoke();
            }

            LoadStage(firstStage);
            if (firstStage.changesMap)
            {
                E1010_Events.OnMapChange.Invoke();
            }
        }

        /// <summary>
        /// Run in Awake, so no stage-specific object is visible until a stage is loaded.
        /// </summary>
        private void DeactivateAll()
        {
            foreach (GameObject parent in stages.SelectMany(stage => stage.StageSpecfificObjects))
            {
                parent.SetActive(false);
            }
        }

        #endregion
    }
}
