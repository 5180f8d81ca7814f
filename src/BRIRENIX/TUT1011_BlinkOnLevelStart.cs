/*
 * Tutorial step that starts on OnLevelStart. It waits one frame and then runs the base
 * ShowTutorial, so it appears only if not shown before and only while the two objects are
 * unconnected. Its registration adds to the base handlers, which stay registered as well.
 */
#region NameSpaces

using System.Collections;

#endregion

namespace BRIRENIX
{
    public class TUT1011_BlinkOnLevelStart : TUT1010_ShowBlinking
    {
        #region MonoBehaviour

        protected override void OnEnable()
        {
            base.OnEnable();

            E1010_Events.OnLevelStart.Register(LevelStart);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            E1010_Events.OnLevelStart.Unregister(LevelStart);
        }

        #endregion

        #region privateMethods

        private void LevelStart()
        {
            StartCoroutine(WaitAndShow());
        }

        private IEnumerator WaitAndShow()
        {
            yield return null;
            StartTutorial();
        }

        private void StartTutorial()
        {
            ShowTutorial();
            M2010_TilemapKeeper.instance.GetObjectTilemap().GetTile(ObjectStartPosition);
            M2010_TilemapKeeper.instance.GetObjectTilemap().GetTile(ObjectTargetPosition);
        }
        #endregion
    }
}
