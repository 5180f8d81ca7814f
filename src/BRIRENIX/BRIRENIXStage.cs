/*
 * Serializable stage definition set up in the inspector: a name and number, the object tiles and
 * scene objects it switches on, flags for resetting and map change, and a visibility rule tied to
 * a settings flag.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace BRIRENIX
{
    /*
     * This class represents one of the levels/stages of the game
     */
    [Serializable]
    public class BRIRENIXStage
    {
        #region class Variables

        public string stageName;

        public int stageNumber;
        public bool resetBeforeOpen;

        public List<T1020_ObjectTile> tilesToActivate;

        [HideInInspector]
        public bool isActive;

        public List<GameObject> StageSpecfificObjects;

        public bool changesMap;
        #endregion

        #region public Methods

        public bool ShowStage()
        {
            // Stage number 5 is shown only when the stage6IsActive setting is on; every other
            // stage number is always shown.
            return stageNumber != 5 || G3020_SettingsManager.GetSettings().stage6IsActive.Get();
        }

        #endregion
    }
}
