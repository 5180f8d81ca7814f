/*
 * Desynchronises copies of an animation: on enable it picks a random speed from 0.8 to 1.1 and
 * restarts the current base-layer state at a random normalized time.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace BRIRENIX {
    public class A1040_RandomizeStart : MonoBehaviour {
        private void OnEnable() {
            Animator anim = GetComponent<Animator>();
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            anim.speed = Random.Range(0.8f, 1.1f);
            anim.Play(info.fullPathHash, -1, Random.Range(0f, 1f));
        }
    }
}
