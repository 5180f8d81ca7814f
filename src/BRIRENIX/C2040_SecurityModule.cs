/*
 * Shows or hides a chip container with its animation; opening also raises OnNewSecurityChip with
 * the given world position.
 */
using BRIRENIX;
using UnityEngine;

namespace BRIRENIX {
public class C2040_SecurityModule : MonoBehaviour {
    public GameObject ctn_ChipContainer;

    public Animator   anim_chipAnimator;

    public void OpenModule(Vector3 _position) {
        ctn_ChipContainer.SetActive(true);
        anim_chipAnimator.Play("anim_ChipShow");

        E1010_Events.OnNewSecurityChip.Invoke(_position);
    }

    public void CloseModule() {
        ctn_ChipContainer.SetActive(false);
        anim_chipAnimator.Play("anim_ChipHide");
    }
}
}
