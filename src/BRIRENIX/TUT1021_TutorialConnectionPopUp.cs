/*
 * Shows a tutorial pop-up once a correct and ready connection of the configured type appears. The
 * pop-up can be placed at the connection's path centre. ShowOnlyAfterEncryption chooses which
 * event triggers the check, and with it how many ready connections are needed.
 */
using System;
using Syvadex.i18n;
using UnityEngine;
using Object = System.Object;
using Random = System.Random;

namespace BRIRENIX
{
    public class TUT1021_TutorialConnectionPopUp : TUT1020_TutorialPopUpOpener
    {
        /// <summary>
        /// The threshold used on the created-connection path; the new-connection path uses one
        /// less.
        /// </summary>
        public int CorrectAndReadyConnections = 1;
        public ConnectionType popUpConnectionType;
        public bool ShowOnlyAfterEncryption;
        public bool showOnConnectionPosition;

        /// <summary>
        /// Only one of the two events is registered, chosen by ShowOnlyAfterEncryption at enable
        /// time. Changing that flag while the component is enabled would make OnDisable unregister
        /// the wrong handler.
        /// </summary>
        private void OnEnable()
        {
            if (ShowOnlyAfterEncryption)
            {
                E1010_Events.OnConnectionCreated.Register(ShowPopUpOnConnectionCreated);            
            }
            else
            {
                E1010_Events.OnNewConnection.Register(ShowPopUpOnNewConnection);
            }
        }

        private void OnDisable()
        {
            if (ShowOnlyAfterEncryption)
            {
                E1010_Events.OnConnectionCreated.Unregister(ShowPopUpOnConnectionCreated);            
            }
            else
            {
                E1010_Events.OnNewConnection.Unregister(ShowPopUpOnNewConnection);
            }
        }

        public void ShowPopUpOnNewConnection(C2010_Connection _connection)
        {
            // With the default of 1, the needed count becomes 0.
            ShowPopUp(_connection, CorrectAndReadyConnections - 1);
        }

        public void ShowPopUpOnConnectionCreated(C2010_Connection _connection)
        {
            ShowPopUp(_connection, CorrectAndReadyConnections);
        }

        /// <summary>
        /// Once the pop-up has been shown, the next call hides it and returns, so the pop-up closes
        /// on the next qualifying event. Otherwise every guard must pass: the connection is correct
        /// and ready, its type matches, and the manager's count of that type reaches
        /// neededConnections. For example, with neededConnections 2 and one ready connection,
        /// nothing happens.
        /// </summary>
        public void ShowPopUp(C2010_Connection _connection, int neededConnections)
        {
            if (TutorialMapPopUp.hasShownPopUp)
            {
                HidePopUp();
                return;
            }
            
            if (!_connection.IsCorrectAndReady())
            {
                return;
            }

            if (_connection.GetConnectionType() != popUpConnectionType)
            {
                return;
            }
            
            if (C1010_ConnectionManager.instance.HasCorrectAndReadyConnectionsOfType(popUpConnectionType) < neededConnections)
            {
                return;
            }

            if (showOnConnectionPosition)
            {
                ShowPopUpOnPosition(_connection.GetPathCenterCell());
                return;
            }

            ShowPopUp();
        }
    }
}
