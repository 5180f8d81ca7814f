/*
 * Steps the player through a list of tile connections, making each step's two cells blink until
 * its connection is correct and ready. A level start begins the sequence one frame later. Each
 * created connection checks only the current step. Steps that are null or already connected are
 * skipped. After the last step, AllDone runs once and can open a final object. Clicking an empty
 * tile stops blinking on any step cell at that position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX
{
    public class TUT1040_TileConnectingTutorialBlinking : MonoBehaviour
    {
        public Transform tileToClickWhenDone;
        protected int currentTutorialStep;
        protected bool allDoneShown;
        public List<TutorialStep> tutorialSteps = new List<TutorialStep>();

        /// <summary>
        /// Re-enabling resets progress to the first step and allows AllDone to fire again.
        /// </summary>
        protected virtual void OnEnable()
        {
            currentTutorialStep = 0;
            allDoneShown = false;
            E1010_Events.OnConnectionCreated.Register(CheckForNextStep);
            E1010_Events.OnEmptyTileClicked.Register(OnTileClicked);
            E1010_Events.OnLevelStart.Register(LevelStart);
        }

        protected virtual void OnDisable()
        {
            E1010_Events.OnConnectionCreated.Unregister(CheckForNextStep);
            E1010_Events.OnEmptyTileClicked.Unregister(OnTileClicked);
            E1010_Events.OnLevelStart.Unregister(LevelStart);
        }

        void LevelStart()
        {
            StartCoroutine(WaitAndShow());
        }

        protected virtual IEnumerator WaitAndShow()
        {
            yield return null;
            NextStep();
        }

        /// <summary>
        /// Recurses past steps that are null or already connected. For example, with three steps
        /// where step 0 is done, step 1 starts blinking. An index at or past the count ends the
        /// tutorial.
        /// </summary>
        protected virtual void NextStep()
        {
            if (currentTutorialStep >= tutorialSteps.Count)
            {
                AllDone();
                return;
            }
            
            TutorialStep currentStep = tutorialSteps[currentTutorialStep];
            if (currentStep != null && !currentStep.IsConnected())
            {
                StartBlinking(currentStep);
                OnStartStep(currentStep);
            }
            else
            {
                currentTutorialStep++;
                NextStep();
            }
        }

        /// <summary>
        /// Hook for subclasses; runs after the step's blinking starts.
        /// </summary>
        protected virtual void OnStartStep(TutorialStep _step)
        {
        }

        protected virtual void StartBlinking(TutorialStep _step)
        {
            E1010_Events.BlinkTile.Invoke(_step.BlinkingStartCell);
            E1010_Events.BlinkTile.Invoke(_step.BlinkingTargetCell);
        }

        /// <summary>
        /// Only the current step is checked, whichever connection was created.
        /// </summary>
        protected virtual void CheckForNextStep(C2010_Connection _connection)
        {
            if (currentTutorialStep >= tutorialSteps.Count)
            {
                return;
            }
            
            TutorialStep step = tutorialSteps[currentTutorialStep];
            if (step.IsConnected())
            {
                OnStepDone(step);
                // StopBlinking uses the local step, so it stops the finished step's cells even
                // though OnStepDone has already moved on.
                StopBlinking(step);
            }
        }

        protected virtual void StopBlinking(TutorialStep _step)
        {
            E1010_Events.StopBlinkTile.Invoke(_step.BlinkingStartCell);
            E1010_Events.StopBlinkTile.Invoke(_step.BlinkingTargetCell);
        }

        /// <summary>
        /// Advances the index and starts the next step. Subclasses may delay this.
        /// </summary>
        protected virtual void OnStepDone(TutorialStep _step)
        {
            currentTutorialStep++;
            NextStep();
        }

        /// <summary>
        /// Checks every step, not just the current one, and stops blinking at the clicked cell
        /// whether it is a start cell or a target cell.
        /// </summary>
        protected virtual void OnTileClicked(T1030_EmptyTile _tile, Vector3Int _position, Tilemap _map)
        {
            foreach (TutorialStep step in tutorialSteps)
            {
                if(step.BlinkingStartCell == _position)
                {
                    E1010_Events.StopBlinkTile.Invoke(step.BlinkingStartCell);
                }
                
                if(step.BlinkingTargetCell == _position)
                {
                    E1010_Events.StopBlinkTile.Invoke(step.BlinkingTargetCell);
                }
            }
        }

        /// <summary>
        /// Guarded by allDoneShown, so the final object is opened at most once per enable.
        /// </summary>
        protected virtual void AllDone()
        {
            if (allDoneShown)
            {
                return;
            }
            
            if (tileToClickWhenDone != null)
            {
                E1010_Events.OnOpenObjectAtWorldSpace.Invoke(tileToClickWhenDone.position);
            }

            allDoneShown = true;
        }
    }

    /// <summary>
    /// One tutorial step: the two object cells whose connection completes the step, and the two
    /// cells that blink. Each cell is given as a Transform and turned into a cell on first use.
    /// </summary>
    [System.Serializable]
    public class TutorialStep
    {
        [SerializeField]
        private Transform StartObjectPosition;
        [SerializeField]
        private Transform BlinkingStartPosition;
        [SerializeField]
        private Transform TargetObjectPosition;
        [SerializeField]
        private Transform BlinkingTargetPosition;
        
        [SerializeField]
        private Vector3Int? startObjectCell;
        [SerializeField]
        private Vector3Int? blinkingStartCell;
        [SerializeField]
        private Vector3Int? targetObjectCell;
        [SerializeField]
        private Vector3Int? blinkingTargetCell;

        public Vector3Int StartObjectCell => GetCell(ref startObjectCell, ref StartObjectPosition);
        public Vector3Int BlinkingStartCell => GetCell(ref blinkingStartCell, ref BlinkingStartPosition);
        public Vector3Int TargetObjectCell => GetCell(ref targetObjectCell, ref TargetObjectPosition);
        public Vector3Int BlinkingTargetCell => GetCell(ref blinkingTargetCell, ref BlinkingTargetPosition);

        /// <summary>
        /// Converts the Transform's world position to a cell on the position tilemap and stores it
        /// in the nullable field through ref. Later calls return the stored cell, even if the
        /// Transform moves.
        /// </summary>
        private static Vector3Int GetCell(ref Vector3Int? _cell, ref Transform _pos)
        {
            if (_cell != null)
            {
                return _cell.Value;
            }

            Tilemap map = M2010_TilemapKeeper.GetPositionTilemap();
            _cell = map.WorldToCell(_pos.position);
            return _cell.Value;
        }
        
        /// <summary>
        /// Resolves the object Guids at both cells and asks the connection manager for a connection
        /// between them. The step counts as connected only if that connection exists and is correct
        /// and ready.
        /// </summary>
        public bool IsConnected()
        {
            C2010_Connection connection = C1010_ConnectionManager.instance.GetConnectionOfTiles(GetObjectGuid(StartObjectCell), GetObjectGuid(TargetObjectCell));
            return connection != null && connection.IsCorrectAndReady();
        }

        private Guid GetObjectGuid(Vector3Int _position)
        {
            return M1010_ObjectTileInstances.instance.GetObjectGuid(_position);
        }
        
    }
}
