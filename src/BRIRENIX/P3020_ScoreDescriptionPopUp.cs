/*
 * A score description popup that sends its show and hide requests as events, with a flag that
 * picks the climate or the security channel.
 */
using Syvadex.PopUps;
using UnityEngine;

namespace BRIRENIX
{
    [System.Serializable]
    public class P3020_ScoreDescriptionPopUp
        : ASyvadexDoozyPopUp
    {
        public void Show(bool _isClimate)
        {
            E1010_Events.ShowScorePopUp.Invoke(this, _isClimate);
        }

        public override void Hide()
        {
            E1010_Events.HideScorePopUp.Invoke(this);
        }
    }
}
