/*
 * A sequential group of tutorial pop-ups that announces itself through
 * ShowSequentialTutorialPopUp, so that the tutorial pop-up manager shows its current entry.
 */
using System;
using Syvadex.Events;
using Syvadex.PopUps;
using UnityEngine;

namespace BRIRENIX {
    [Serializable]
    public class P2030_SequentialTutorialDoozyPopUps : ASyvadexSequentialPopUps<P2020_TutorialDoozyPopUp>
    {
        public override void SendShowEvent()
        {
            E1010_Events.ShowSequentialTutorialPopUp.Invoke(this);
        }
    }
}
