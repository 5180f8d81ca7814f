/*
 * Tutorial step triggered by OnSMGWConfigurated. It shows the base tutorial, then at the end of
 * that frame opens the start object and closes the target object. It closes the start object again
 * whenever a connection between the two objects is created and when the task completes.
 */
#region NameSpaces

using System.Collections;
using UnityEngine;

#endregion

namespace BRIRENIX
{
    public class TUT1013_BlinkingOnSMGWConfigurated : TUT1010_ShowBlinking
    {
        #region MonoBehaviour

        protected override void OnEnable()
        {
            base.OnEnable();

            E1010_Events.OnSMGWConfigurated.Register(OnSMGWConfigurated);
            E1010_Events.OnConnectionCreated.Register(OnConnectionCreated);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            E1010_Events.OnSMGWConfigurated.Unregister(OnSMGWConfigurated);
            E1010_Events.OnConnectionCreated.Unregister(OnConnectionCreated);
        }

        #endregion

        #region privateMethods

        private void OnConnectionCreated(C2010_Connection _connection)
        {
            if (!_connection.IsConnectionOfTiles(GetStartObjectGuid(), GetTargetObjectGuid()))
            {
                return;
            }

            E1010_Events.OnCloseObject.Invoke(ObjectStartPosition);
        }


        private void OnSMGWConfigurated()
        {
            ShowTutorial();
            // This starts even when ShowTutorial declined to show, so the start object opens on
            // every configuration event.
            StartCoroutine(OpenStartAndCloseTargetAtEndOfFrame());
        }

        protected override void TaskComplete()
        {
            base.TaskComplete();
            E1010_Events.OnCloseObject.Invoke(ObjectStartPosition);
        }


        private IEnumerator OpenStartAndCloseTargetAtEndOfFrame()
        {
            yield return new WaitForEndOfFrame();

            // The as cast yields null when the tile at that cell is not an object tile, and that
            // null is passed on.
            T1020_ObjectTile objectTile =
                M2010_TilemapKeeper.instance.GetObjectTilemap().GetTile(ObjectStartPosition) as T1020_ObjectTile;
            E1010_Events.OnOpenObject.Invoke(objectTile, ObjectStartPosition, M2010_TilemapKeeper.instance.GetObjectTilemap());
          E1010_Events.OnCloseObject.Invoke(ObjectTargetPosition);
        }
        #endregion
    }
}
