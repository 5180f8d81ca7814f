/*
 * Base tutorial step built around two map objects and two highlighted cells. On first enable it
 * converts four scene transforms to cells on the position tilemap. ShowTutorial opens the task
 * popup and makes both blink cells blink, unless the step was already shown or the two objects are
 * already connected. Clicking a blink cell stops that cell's blinking, and a new correct
 * connection between the two objects stops both and hides the popup. Subclasses decide when
 * ShowTutorial runs.
 */
#region NameSpaces

using System;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

#endregion

namespace BRIRENIX
{
    /*
     * Shows the Tutorial (PopUp and TilemapHighlight) when the conditions are met (ShouldShow())
     */
    public class TUT1010_ShowBlinking : MonoBehaviour
    {
        protected bool isShown;
        protected bool isInitialized;

        protected Vector3Int BlinkingStartPosition;
        protected Vector3Int BlinkingTargetPosition;

        protected Vector3Int ObjectStartPosition;
        protected Vector3Int ObjectTargetPosition;

        private Guid StartObjectGuid = Guid.Empty;
        private Guid TargetObjectGuid = Guid.Empty;

        public Transform BlinkingStart;
        public Transform BlinkingTarget;

        public Transform ObjectStart;
        public Transform ObjectTarget;

        public P5021_TutorialMapPopUp TaskPopUp;

        #region privateMethods

        protected virtual void GetPositions()
        {
            // All four transforms must be assigned. They are read only once, because isInitialized
            // stops later enables from recomputing the cells.
            Tilemap map = M2010_TilemapKeeper.GetPositionTilemap();

            BlinkingStartPosition = map.WorldToCell(BlinkingStart.position);
            BlinkingTargetPosition = map.WorldToCell(BlinkingTarget.position);

            ObjectStartPosition = map.WorldToCell(ObjectStart.position);
            ObjectTargetPosition = map.WorldToCell(ObjectTarget.position);

            isInitialized = true;
        }

        #endregion

        #region MonoBehaviour

        protected virtual void OnEnable()
        {
            if (!isInitialized)
            {
                GetPositions();
            }

            E1010_Events.OnEmptyTileClicked.Register(OnTileClicked);
            E1010_Events.OnNewConnection.Register(CheckConnection);
        }

        protected virtual void OnDisable()
        {
            E1010_Events.OnEmptyTileClicked.Unregister(OnTileClicked);
            E1010_Events.OnNewConnection.Unregister(CheckConnection);
        }

        #endregion

        #region privateMethods

        protected virtual void ShowTutorial()
        {
            if (!ShouldShow())
            {
                return;
            }

            // isShown is set here and never cleared, so the popup opens at most once for the life
            // of this component.
            isShown = true;
            TaskPopUp.Show();

            E1010_Events.BlinkTile.Invoke(BlinkingStartPosition);
            E1010_Events.BlinkTile.Invoke(BlinkingTargetPosition);
        }

        protected virtual bool ShouldShow()
        {
            if (isShown)
            {
                return false;
            }

            // Shows only while no connection exists between the two objects; if they are already
            // connected, the tutorial is skipped.
            return C1010_ConnectionManager.instance.GetConnectionOfTiles(GetStartObjectGuid(), GetTargetObjectGuid()) ==
                   null;
        }

        protected virtual void OnTileClicked(T1030_EmptyTile _tile, Vector3Int _position, Tilemap _map)
        {
            CheckPositionAndStopBlinking(_position, BlinkingStartPosition);
            CheckPositionAndStopBlinking(_position, BlinkingTargetPosition);
        }

        protected virtual void CheckPositionAndStopBlinking(Vector3Int _selectedPosition, Vector3Int _blinkPosition)
        {
            if (_selectedPosition == _blinkPosition)
            {
                E1010_Events.StopBlinkTile.Invoke(_blinkPosition);
            }
        }

        protected virtual void CheckConnection(C2010_Connection _connection)
        {
            // Both conditions are needed: a connection between the right objects that is not
            // correct leaves the tutorial running.
            if (_connection.IsConnectionOfTiles(GetStartObjectGuid(), GetTargetObjectGuid()) &&
                _connection.IsCorrect())
            {
                TaskComplete();
            }
        }

        protected virtual void TaskComplete()
        {
            E1010_Events.StopBlinkTile.Invoke(BlinkingStartPosition);
            E1010_Events.StopBlinkTile.Invoke(BlinkingTargetPosition);

            TaskPopUp.Hide();
        }

        protected virtual Guid GetStartObjectGuid()
        {
            // Looked up from the object cell on first request and cached in the field afterwards.
            if (StartObjectGuid == Guid.Empty)
            {
                StartObjectGuid = GetObjectGuid(ObjectStartPosition);
            }

            return StartObjectGuid;
        }

        protected virtual Guid GetTargetObjectGuid()
        {
            if (TargetObjectGuid == Guid.Empty)
            {
                TargetObjectGuid = GetObjectGuid(ObjectTargetPosition);
            }

            return TargetObjectGuid;
        }


        protected virtual Guid GetObjectGuid(Vector3Int _position)
        {
            return M1010_ObjectTileInstances.instance.GetObjectGuid(_position);
        }
        #endregion
    }
}
