/*
 * Each enable starts a coroutine that lets two frames pass and then calls StageLoaded, whose body
 * is empty.
 */
using System.Collections;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRENIX
{
    public class ST2030_Stage3Load : MonoBehaviour
    {
        protected Vector3Int ObjectToOpenPosition;

        private void OnEnable()
        {
            StartCoroutine(WaitAndShow());
        }

        IEnumerator WaitAndShow()
        {
            yield return null;
            yield return null;
            StageLoaded();
        }
        private void StageLoaded()
        {

        }

    }
}
