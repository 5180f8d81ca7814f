/*
 * Controls the key shown at a connection end: ShowKey tints and activates it, HideKeyImmediate
 * deactivates it, and HideKey, lock, unlock and waiting only play animator states.
 */
using UnityEngine;

namespace BRIRENIX {
public class C2050_ConnectionSecurityKey : MonoBehaviour {
    public Animator anim_keyAnimator;
    public SpriteRenderer img_KeyRenderer;
    public GameObject ctn_KeyContainer;

    public void ShowKey(Vector3 position, Color _color) {
        img_KeyRenderer.color = _color;
        ctn_KeyContainer.SetActive(true);
    }

    public void HideKeyImmediate() {
        ctn_KeyContainer.SetActive(false);
    }
    
    public void HideKey() {
        anim_keyAnimator.Play("anim_keyDisappear");
    }

    public void PlayKeyAnimation(bool _playUnlock) {
        anim_keyAnimator.Play(_playUnlock ? "anim_Unlock" : "anim_Lock");
    }

    public void StopKeyAnimation() {
        anim_keyAnimator.Play("anim_Waiting");
    }
}
}
