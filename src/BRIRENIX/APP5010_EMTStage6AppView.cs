/*
 * Opens the stage-6 EMT app window whenever OnEMTStage6Open is raised. The grow animation starts
 * from the tile's world position and plays only when the window was closed before. Listening
 * follows the component's enable state, and each enable points the shared static transform at this
 * window so GetCurrentPosition reads it.
 */
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// The EMT app of stage 6: a window with the production chart (APP3080), opened from the
    /// stage-6 EMT tile.
    /// </summary>
    public class APP5010_EMTStage6AppView : A_APP1010_AAppView
    {
        #region Variables

        public static Transform currentTransform;
        public static Vector3 GetCurrentPosition() { return currentTransform.position; }

        #endregion

        #region Unity Methods

        protected override void OnEnable()
        {
            base.OnEnable();
            E1010_Events.OnEMTStage6Open.Register(OpenEMTStage6App);

            currentTransform = appWindow.transform;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            E1010_Events.OnEMTStage6Open.Unregister(OpenEMTStage6App);
        }

        #endregion

        #region Views

        public void OpenEMTStage6App(T20232_EMTStage6TileInstance _emtTileInstance)
        {
            if (OpenAppView())
            {
                OpenAnimation.onStart(_emtTileInstance.WorldLocation);
            }
        }

        #endregion
    }
}
