/*
 * Lets one broadcast event switch named objects: every enabled instance receives
 * ActivateGameObject, and only an instance whose target's name matches sets that object's active
 * state.
 */
using UnityEngine;

namespace BRIRENIX
{
    public class ST3050_ActivateGameObject : MonoBehaviour
    {
        public GameObject gameObjectToActivate;

        private void OnEnable()
        {
            E1010_Events.ActivateGameObject.Register(ActivateObject);
        }

        private void OnDisable()
        {
            E1010_Events.ActivateGameObject.Unregister(ActivateObject);
        }

        public void ActivateObject(bool _isActive, string _objectName)
        {
            if (gameObjectToActivate.name == _objectName)
                gameObjectToActivate.SetActive(_isActive);
        }
    }
}
