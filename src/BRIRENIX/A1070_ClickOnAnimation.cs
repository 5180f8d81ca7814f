/*
 * Base for clickable objects: a mouse press on the object's collider calls PlayAnimation, which
 * subclasses override.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class A1070_ClickOnAnimation : MonoBehaviour
    {
        private void OnMouseDown()
        {
            PlayAnimation();
        }

        protected virtual void PlayAnimation()
        {
            Debug.Log("Clicked On " + name);
        }
    }
}
