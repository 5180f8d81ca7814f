/*
 * Holds the mission score, kept between 0 and a maximum equal to the mission manager's mission
 * count, or 1 when the manager or its model is missing. Every change calls updateScore; Increment
 * and Decrement also raise the security events, and SetScore does no clamping.
 */
using System;
using UnityEngine;

namespace BRIRENIX
{
    public class MI2020_MissionScoreModel : MonoBehaviour
    {
        private int score;
    
        /// <summary>
        /// Action which is triggered if the score has been updated
        /// </summary>
        public Action updateScore = () => {};
    
        public int GetMaxScore()
        {
            if (MI1010_MissionManager.instance == null || MI1010_MissionManager.instance.model == null)
                return 1;

            return MI1010_MissionManager.instance.model.MissionCount;
        }

        public void Increment()
        {
            // Example: with a maximum of 5 and a score of 5, the score stays 5, yet the listeners
            // and the security event still fire.
            score = (Math.Min(score + 1, GetMaxScore()));
            updateScore();
            E1010_Events.OnIncrementSecurity.Invoke();
        }

        public void Decrement()
        {
            // Never drops below 0, but the decrement event fires even when the score was already
            // 0.
            score = (Math.Max(0, score - 1));
            updateScore();
            E1010_Events.OnDecrementSecurity.Invoke();
        }

        public void SetScore(int _score)
        {
            score = _score;
            updateScore();
        }
    
        public int GetScore()
        {
            return score;
        }

        /// <summary>
        /// Unity also calls a MonoBehaviour's Reset when the component is added or reset in the
        /// editor.
        /// </summary>
        public void Reset()
        {
            score = 0;
            updateScore();
        }
    }
}
