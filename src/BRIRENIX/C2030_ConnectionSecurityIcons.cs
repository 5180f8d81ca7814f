/*
 * Draws the lock and TLS markers at one end of a connection. Init moves the lock container between
 * two cells and rotates its background. The lock and unlock calls set the locked sprite and play
 * the matching animator state, and ShowTLS toggles the TLS object.
 */
using BRIRENIX;
using UnityEngine;

namespace BRIRENIX {
public class C2030_ConnectionSecurityIcons : MonoBehaviour {
    
    public Sprite         img_lockLocked;
    public SpriteRenderer img_lockRenderer;
    
    public GameObject     ctn_TLSIcon;
    public GameObject     ctn_lockBackground;
    public GameObject     ctn_lockContainer;

    public Animator       anim_lockAnimator;
    
    /// <summary>
    /// The angle runs from the container to _position1's world point and is reduced by 90 degrees:
    /// a point straight above gives 90, so the background is not rotated.
    /// </summary>
    public void Init(Vector3Int _position1, Vector3Int _position2, UnityEngine.Tilemaps.Tilemap _map) {
        ctn_lockContainer.transform.position = U1000_TilemapUtilities.GetWorldSpaceCenter(_position1, _position2, _map);
        Vector3 cellPosWorld = _map.CellToWorld(_position1);
        float angle = Mathf.Atan2(cellPosWorld.y - ctn_lockContainer.transform.position.y, cellPosWorld.x - ctn_lockContainer.transform.position.x) * Mathf.Rad2Deg;
        ctn_lockBackground.transform.eulerAngles = new Vector3(0, 0, angle-90);
    }

    public void PlayLockAnimation() {
        anim_lockAnimator.Play("anim_Lock");
    }
    
    public void PlayUnlockAnimation() {
        anim_lockAnimator.Play("anim_Unlock");
    }

    public void LockConnection() {
        img_lockRenderer.sprite = img_lockLocked;
        PlayLockAnimation();
    }
    
    public void UnlockConnection() {
        img_lockRenderer.sprite = img_lockLocked;
        PlayUnlockAnimation();
    }
    
    public void ShowTLS(bool _isTLS) {
        ctn_TLSIcon.SetActive(_isTLS);
    }
}
}
