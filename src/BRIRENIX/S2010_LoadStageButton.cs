#region NameSpaces

using UnityEngine;

#endregion

namespace BRIRENIX
{
    /// <summary>
    /// Gives a start-scene button a way to choose a stage: S2000_SceneManager loads the main scene
    /// and then the stage with this name.
    /// </summary>
    public class S2010_LoadStageButton : MonoBehaviour
    {
        /// <summary>
        /// Must match a BRIRENIXStage.stageName in ST4100_StageManager.stages.
        /// </summary>
        public string stageName;

        #region public Methods

        public void LoadStage()
        {
            E1010_Events.OnLoadScene.Invoke(stageName);
        }

        #endregion
    }
}
