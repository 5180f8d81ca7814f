/*
 * Spawns package objects from prefabs, tints them, and removes them after a disappear animation.
 * One scene instance is kept in a static field, and both removal coroutines run on it, so
 * PlayAnimationAndDestroy needs that instance to be alive. ShowPackage and SetPackageColor are
 * static helpers that never touch the instance.
 */
using System.Collections;
using Syvadex.Events;
using UnityEngine;

namespace BRIRENIX
{
    public class C3030_DataPackageAnimationManager : MonoBehaviour
    {
        /// <summary>
        /// Runs the removal coroutines; calling PlayAnimationAndDestroy while this is null throws a
        /// NullReferenceException.
        /// </summary>
        public static C3030_DataPackageAnimationManager instance;

        private void OnDestroy()
        {
            // Cleared only when it still points at this object, so destroying a duplicate leaves
            // the live singleton registered.
            if (instance == this) instance = null;
        }
        private void Awake()
        {
            // The first instance to wake wins; any later one destroys its whole GameObject.
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Debug.Log("Double Singleton - destroy " + gameObject.name);
                Destroy(gameObject);
            }
        }

        public static GameObject ShowPackage(GameObject _prefab, Vector3 _position)
        {
            GameObject package = Instantiate(_prefab);
            package.transform.position = _position;

            return package;
        }

        public static void SetPackageColor(GameObject _packageInstance, Color _color)
        {
            // Prefabs without the color component are left as they are instead of throwing.
            C3030_DataPackageColor packageColor = _packageInstance.GetComponent<C3030_DataPackageColor>();
            if(packageColor == null)
            {
                return;
            }

            packageColor.SetPackageColor(_color);
        }

        public static void PlayAnimationAndDestroy(GameObject _paket)
        {
            instance.StartCoroutine(PlayAnimationAndDestroyCoroutine(_paket, "anim_packageDisappear"));
        }
        /// <summary>
        /// With an Animator the wait is a fixed 2 seconds whatever the clip length; without one the
        /// package is destroyed without waiting.
        /// </summary>
        static IEnumerator PlayAnimationAndDestroyCoroutine(GameObject _paket, string _animationName)
        {
            Animator packageAnimator = _paket.GetComponent<Animator>();

            if (packageAnimator != null)
            {
                packageAnimator.Play(_animationName);
                yield return new WaitForSeconds(2);
            }

            Destroy(_paket);
        }
        public static void PlayAnimationAndDestroy(GameObject _paket, SyvadexEvent<Vector3> _OnDoneEvent, Vector3 _OnDoneEventData)
        {
            instance.StartCoroutine(PlayAnimationAndDestroyCoroutine(_paket, _OnDoneEvent, _OnDoneEventData));
        }
        static IEnumerator PlayAnimationAndDestroyCoroutine(GameObject _paket, SyvadexEvent<Vector3> _OnDoneEvent, Vector3 _OnDoneEventData)
        {
            //End animation of datapackage, then destroy and invoke give-in event
            Animator packageAnimator = _paket.GetComponent<Animator>();

            if (packageAnimator != null)
            {
                //play animation for package disappear and wait
                packageAnimator.Play("anim_packageDisappear");
                // The state info shows the new state only from the next frame, so its length is
                // read after one frame.
                yield return null;
                // Waits exactly the length of the state now playing on layer 0, so the object
                // lives until the clip ends.
                yield return new WaitForSeconds(packageAnimator.GetCurrentAnimatorStateInfo(0).length);
            }

            //call done event
            _OnDoneEvent?.Invoke(_OnDoneEventData);
            // The event fires before the destroy and carries only the stored position, not the
            // package object.
            Destroy(_paket);
        }
    }
}
