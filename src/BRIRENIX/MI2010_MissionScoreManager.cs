/*
 * Turns mission events into score changes. An accomplished mission hands the point animation the
 * model's Increment as its callback, so the score change is left to the animation. On stage load
 * it waits one frame, then sets the score to the manager's count of done missions.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BRIRENIX
{
    public class MI2010_MissionScoreManager : MonoBehaviour
    {
        public MI2020_MissionScoreModel model;
        public MI2040_MissionPointAnimation pointAnimation;
    
        private void OnEnable()
        {
            E1010_Events.OnNewMissionAccomplished.Register(OnNewMissionAccomplished);
            E1010_Events.OnStageLoaded.Register(StageLoaded);
        }

        private void OnDisable()
        {
            E1010_Events.OnNewMissionAccomplished.Unregister(OnNewMissionAccomplished);
            E1010_Events.OnStageLoaded.Unregister(StageLoaded);
        }

        private void OnNewMissionAccomplished(MI1030_Mission _mission)
        {
            SetPoint(_mission, true);
        }
    
        public void SetPoint(MI1030_Mission _mission, bool _isCorrect)
        {
            // The cast gives the conditional expression a delegate type, since two method groups
            // on their own have none.
            Action scoreAction = _isCorrect ? model.Increment : (Action) model.Decrement;
            pointAnimation.SendPoint(scoreAction, _mission, _isCorrect);
        }

        private void StageLoaded()
        {
            StartCoroutine(WaitAndSetScore());
        }

        private IEnumerator WaitAndSetScore()
        {
            // Waiting one frame lets every other handler of the stage-load event run before the
            // done count is read.
            yield return null;

            model.SetScore(MI1010_MissionManager.instance.GetDoneMissionCount());
        }
    }
}
