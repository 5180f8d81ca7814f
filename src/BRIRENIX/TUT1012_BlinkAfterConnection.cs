/*
 * Tutorial step triggered by connection creation. A new connection that is correct and ready opens
 * the tutorial, provided the connection manager reports at least one connection and the base
 * checks pass (not yet shown, objects not yet connected).
 */
#region NameSpaces

using System.Linq;

#endregion

namespace BRIRENIX
{
    public class TUT1012_BlinkAfterConnection : TUT1010_ShowBlinking
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            E1010_Events.OnConnectionCreated.Register(ShowTutorial);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            E1010_Events.OnConnectionCreated.Unregister(ShowTutorial);
        }

        /// <summary>
        /// Overload that receives the event's connection; it filters by that connection's state and
        /// then defers to the parameterless override.
        /// </summary>
        protected void ShowTutorial(C2010_Connection _connection)
        {
            if (!_connection.IsCorrectAndReady())
            {
                return;
            }

            ShowTutorial();
        }

        protected override void ShowTutorial()
        {
            if (isShown)
            {
                return;
            }

            if (!C1010_ConnectionManager.instance.GetConnections().Any())
            {
                return;
            }

            base.ShowTutorial();
        }

        protected override void TaskComplete()
        {
            base.TaskComplete();
        }
    }
}
