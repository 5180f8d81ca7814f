/*
 * Turns gameplay events into animated score points and sets each stage's maximum score.
 * Stage-specific handlers check the current stage number, pick a start position, convert it into
 * canvas coordinates and call SetPoint. SetPoint spawns a point prefab that flies to the target
 * rect and only then calls the matching increment or decrement on SC1010_Score, while a
 * description pop-up for the current stage is shown at once. Loading a stage directly recomputes
 * the maxima from the serialized per-stage table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BRIRENIX
{

    //Manages the Score in Smartgrid

    public class SC1010_ScoreManager : MonoBehaviour
    {
        /// <summary>
        /// Passed to every spawned point as its flight time in seconds.
        /// </summary>
        public float animationDuration = 1f; // Duration of the animation

        public GameObject SecurityPointPrefab;
        public GameObject ChipPointPrefab;
        public GameObject ClimatePointPrefab;
        public GameObject SeperationPointPrefab;
        public GameObject TLSPointPrefab; // Prefab for the point (should have an Image component)
        public GameObject ConnectionPointPrefab;
        public SC1010_Score Score;
        public Transform ParentCanvas; // Parent canvas object
        public CanvasScaler scaler; // Its reference resolution places points started in world space

        /// <summary>
        /// Tint for points that raise a score; wrongColor tints points that lower one.
        /// </summary>
        [SerializeField]
        public Color correctColor = new Color(115 / 255.0f, 155 / 255.0f, 57 / 255.0f);
        [SerializeField]
        public Color wrongColor = new Color(178 / 255.0f, 43 / 255.0f, 63 / 255.0f);

        /// <summary>
        /// One entry per stage: its totals feed OnStageLoad and its pop-ups feed ShowPopUp.
        /// </summary>
        [SerializeField]
        public List<SC1040_StageScore> stageScores = new List<SC1040_StageScore>();

        /// <summary>
        /// Destination rect for every point, climate as well as security.
        /// </summary>
        public RectTransform SecurityTarget;
        public Camera UICam;
        public Canvas canvas;
        /// <summary>
        /// Each of these three flags limits its one-off award to the first matching event; nothing
        /// in this class clears them, Reset included.
        /// </summary>
        private bool repairedValueAwarded = false;
        private bool sendDemandRequestAwarded = false;
        private bool sendControlSettingsAwarded = false;

        /// <summary>
        /// Each registration here is undone in OnDisable, so the handlers run only while this
        /// component is enabled.
        /// </summary>
        private void OnEnable()
        {
            E1010_Events.OnNewEncryptedConnection.Register(OnNewEncryptedConnection);
            E1010_Events.OnMeterValueRepaired.Register(OnMeterValueRepaired);
            E1010_Events.OnDemandReadingDone.Register(OnDemandReadingDone);
            E1010_Events.OnControlSettingsSendDone.Register(OnSendControlSettingsDone);

            E1010_Events.OnStageLoaded.Register(OnNewStage);

            // Reacts when a puzzle is loaded.
            E1010_Events.OnStageLoadInstantly.Register(OnStageLoad);
            E1010_Events.OnRedispatch.Register(OnRedispatch);

            // Reacts when all modules should be reset (e.g. because the level was restarted).
            E1010_Events.Reset.Register(Reset);
        }



        private void OnDisable()
        {
            E1010_Events.OnNewEncryptedConnection.Unregister(OnNewEncryptedConnection);
            E1010_Events.OnMeterValueRepaired.Unregister(OnMeterValueRepaired);
            E1010_Events.OnDemandReadingDone.Unregister(OnDemandReadingDone);
            E1010_Events.OnControlSettingsSendDone.Unregister(OnSendControlSettingsDone);

            E1010_Events.OnStageLoaded.Unregister(OnNewStage);

            // Reacts when a puzzle is loaded.
            E1010_Events.OnStageLoadInstantly.Unregister(OnStageLoad);
            E1010_Events.OnRedispatch.Unregister(OnRedispatch);

            // Reacts when all modules should be reset (e.g. because the level was restarted).
            E1010_Events.Reset.Unregister(Reset);
        }

        /// <summary>
        /// Only stages at or after the loaded one count, and stage 6 only while its setting is on.
        /// Example: entries for stages 2, 4 and 6 with security totals 10, 8 and 7, loading stage 4
        /// with stage 6 active, give a security maximum of 15; with stage 6 inactive it is 8.
        /// Current scores are not touched here.
        /// </summary>
        public void OnStageLoad( BRIRENIXStage _stage )
        {
            Score.MaxClimateScore = 0;
            Score.MaxSecurityScore = 0;
            foreach ( var stageScore in stageScores )
            {
                if ( stageScore.stageNumber >= _stage.stageNumber &&
                     stageScore.ShowStage() )
                {
                    Score.MaxClimateScore += stageScore.totalClimateScore;
                    Score.MaxSecurityScore += stageScore.totalSecurityScore;
                }
            }

            Debug.Log("Max Scores Climate " + Score.MaxClimateScore + " Security " + Score.MaxSecurityScore);
        }
        private void OnNewStage()
        {
           
        }

        public void OnNewEncryptedConnection(Vector3 _startPosition)
        {
            // Stages 2 and 4 award a security point and stage 6 a climate point; stages 3 and 5,
            // and any other number, award nothing.
            switch (ST4100_StageManager.GetCurrentStage().stageNumber)
            {
                case 2:
                case 4:
                    SetPointWorldSpace(_startPosition, true, false);
                    break;

                case 3:
                case 5:
                    break;

                case 6:
                    SetPointWorldSpace(_startPosition, true, true);
                    break;
            }
        }





        private void OnRedispatch()
        {
            // Only stage 5 turns a redispatch into a climate point, which starts at the stage-6
            // EMT app view's current position.
            if (ST4100_StageManager.GetCurrentStage().stageNumber != 5)
                return;
           Vector3 _startPosition = APP5010_EMTStage6AppView.GetCurrentPosition();
           
            SetPointCanvasSpace(_startPosition, true, true);
        }


        private void OnMeterValueRepaired()
        {
            // Awards one security point the first time a meter value is repaired during stage 2;
            // later repairs are ignored.
            if (ST4100_StageManager.GetCurrentStage().stageNumber != 2 || repairedValueAwarded)
                return;
            var _startPosition = APP4010_EndUserAppView.GetCurrentPosition();
            SetPointCanvasSpace(_startPosition, true);
            repairedValueAwarded = true;
        }

        private void OnDemandReadingDone()
        {
            // The first demand reading in stage 2 awards one climate point, starting from the EMT
            // app view.
            if (ST4100_StageManager.GetCurrentStage().stageNumber != 2 || sendDemandRequestAwarded)
                return;
            var _startPosition = APP3010_EmtAppView.GetCurrentPosition();
            SetPointCanvasSpace(_startPosition, true, true);
            sendDemandRequestAwarded = true;
        }

        private void OnSendControlSettingsDone(bool _pvChanged, bool _chargerChanged, bool _pvIsOn, int _chargerValue, int _chargerMax)
        {
            // The five event arguments are ignored; only the first send in stage 4 awards a
            // climate point.
            if (ST4100_StageManager.GetCurrentStage().stageNumber != 4 || sendControlSettingsAwarded)
                return;
            var _startPosition = APP3010_EmtAppView.GetCurrentPosition();
            SetPointCanvasSpace(_startPosition, true, true);
            sendControlSettingsAwarded = true;

        }

        private void OnIncorrectConnection(C2010_Connection _connection)
        {
        }

        public void SetPointWorldSpace(Vector3 _startPosition, bool _isCorrect, bool _isClimatePoint = false)
        {
           
            // Tilemap world positions go through the tilemap helper, which uses the scaler's
            // reference resolution to map them onto the canvas.
            Vector2 _pointScreenPosition = GetScreenPositionFromCanvas(_startPosition);
            SetPoint(_pointScreenPosition, _isCorrect ,_isClimatePoint);
        }
        public void SetPointCanvasSpace(Vector3 _startPosition, bool _isCorrect, bool _isClimatePoint = false)
        {
            // With a null camera, WorldToScreenPoint takes the position's x and y as the screen
            // point; InverseTransformPoint then expresses it in the canvas's local space.
            var screenPosition = RectTransformUtility.WorldToScreenPoint(null , _startPosition);
            Vector3 _startPositionOnCanvas = canvas.transform.InverseTransformPoint(screenPosition);

            SetPoint(_startPositionOnCanvas, _isCorrect, _isClimatePoint);
        }

        /// <summary>
        /// The score changes only when the flown point arrives and calls back, but the pop-up is
        /// shown right away.
        /// </summary>
        public void SetPoint(Vector2 _startPosition, bool _isCorrect , bool _isClimatePoint)
        {
            var _color = _isCorrect ? correctColor : wrongColor;
            Action _action = null;
            GameObject _prefab;
            RectTransform _targetRect;
            if (_isClimatePoint)
            {
                _prefab = ClimatePointPrefab;
                // One branch is wrapped in new Action so that the conditional has a type; two bare
                // method groups give it none.
                _action = _isCorrect ? Score.IncrementClimate : new Action(Score.DecrementClimate);
                _targetRect = SecurityTarget;
            }
            else
            {
                _prefab = SecurityPointPrefab;
                _action = _isCorrect ? Score.IncrementSecurity : new Action(Score.DecrementSecurity);
                _targetRect = SecurityTarget;
            }
            SendPoint(_action, _startPosition, _targetRect.position, _prefab, _color);
            ShowPopUp(_isCorrect, _isClimatePoint);
        }

        private void SendPoint(Action _callback, Vector2 _startPosition, Vector3 _targetPosition, GameObject _prefab, Color _color)
        {
            // The prefab must carry an SC1021_Point component, which receives the callback,
            // positions, duration and color.
            GameObject newPoint = Instantiate(_prefab, ParentCanvas);
            newPoint.GetComponent<SC1021_Point>().onStart(_callback, _startPosition, animationDuration, _targetPosition, _color);
        }


        public Vector2 GetScreenPositionFromCanvas(Vector3 _position )
        {
            
            return U1000_TilemapUtilities.CalculateWorldSpaceCanvasPosition(_position,M2010_TilemapKeeper.GetPositionTilemap() ,    scaler.referenceResolution);
        }

        /// <summary>
        /// Only clears pending score pop-ups; scores, maxima and the one-off award flags stay as
        /// they are.
        /// </summary>
        public void Reset()
        {
            // The score pop-ups still pending belong to the stage being left.
            E1010_Events.ResetScorePopups.Invoke();
        }

        public void ShowPopUp(bool _isCorrect, bool _isClimate)
        {
            // Every entry whose stage number matches the current stage shows a pop-up, so
            // duplicate entries for one stage show several.
            foreach (var stageScore in stageScores.Where(stageScore => stageScore.IsCurrentStage()))
            {
                P3020_ScoreDescriptionPopUp descriptionPopUp;
                if( _isClimate)
                {
                    descriptionPopUp = _isCorrect ? stageScore.climatePopUp : stageScore.climatePopUpError;
                }
                else
                {
                    descriptionPopUp = _isCorrect ? stageScore.securityPopUp : stageScore.securityPopUpError;
                }
                // A pop-up with a null or empty name is skipped without being shown.
                if (string.IsNullOrEmpty(descriptionPopUp.popUpName))
                    continue;
                descriptionPopUp.Show(_isClimate);

            }
        }
    }

    /// <summary>
    /// Serializable, so the manager's stageScores list can be filled in the inspector; stageNumber
    /// ties an entry to a stage.
    /// </summary>
    [Serializable]
    public class SC1040_StageScore
    {
        public int stageNumber;

        public P3020_ScoreDescriptionPopUp securityPopUp;
        public P3020_ScoreDescriptionPopUp climatePopUp;
        public P3020_ScoreDescriptionPopUp securityPopUpError;
        public P3020_ScoreDescriptionPopUp climatePopUpError;



        public int totalSecurityScore;
        public int totalClimateScore;

        public bool IsCurrentStage()
        {
            return ST4100_StageManager.GetCurrentStage().stageNumber == stageNumber;
        }

        public bool ShowStage()
        {
            // Stage 6 counts only while its settings flag is on; every other stage always counts.
            if (stageNumber == 6)
            {
                return G3020_SettingsManager.GetSettings().stage6IsActive.Get();
            }
            return true;
        }
    }
}
