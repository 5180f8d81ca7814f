/*
 * After the inherited move-to-tile transition calls back, plays the appear animation and hides the
 * popup two seconds later through a coroutine.
 */
using System.Collections;
using Doozy.Engine.UI;
using UnityEngine;

namespace BRIRENIX
{
    public class A1051_SMGWAppear : A1050_MoveUIToTile
    {
        public Animator SMGWAppearAnimator;
        public UIPopup UIPopup;

        IEnumerator HidePopupAfterDelay()
        {
            yield return new WaitForSeconds(2);
            UIPopup.Hide();
        }

        protected override void OnMoveUIDone()
        {
            SMGWAppearAnimator.Play("anim_SMGWAppear");
            StartCoroutine(HidePopupAfterDelay());
        }
    }
}
