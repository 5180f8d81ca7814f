/*
 * A tutorial pop-up whose Show and Hide display nothing themselves; they raise ShowTutorialPopUp
 * or HideTutorialPopUp with this instance for the tutorial pop-up manager to handle.
 */
using System;
using Syvadex.Events;
using Syvadex.PopUps;
using UnityEngine;
using UnityEngine.Serialization;

namespace BRIRENIX {
    [Serializable]
    public class P2020_TutorialDoozyPopUp : ASyvadexDoozyPopUp
    {
        public override void Show()
        {
            E1010_Events.ShowTutorialPopUp.Invoke(this);
        }

        public override void Hide()
        {
            E1010_Events.HideTutorialPopUp.Invoke(this);
        }
    }
}
