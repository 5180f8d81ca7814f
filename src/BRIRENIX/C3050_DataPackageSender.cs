using UnityEngine;
using System;

namespace BRIRENIX
{
    /// <summary>
    /// Scene-wide singleton that creates package objects, starts their path animations and tracks
    /// them in each connection's ActivePackages until arrival.
    /// </summary>
    public class C3050_DataPackageSender : MonoBehaviour
    {
        public static C3050_DataPackageSender instance;

        private void OnDestroy()
        {
            if (instance == this) instance = null;
        }
        private void Awake()
        {
            // The first instance wins; a later duplicate destroys its whole GameObject, so nothing
            // else should live on that object.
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

        /// <summary>
        /// Calls the SendPackage method with the pre-initialized package.
        /// </summary>
        /// <param name="finish">The closing package of an exchange: it travels back from the target to the start.</param>
        public void SendPackage(C2010_Connection _connection, GameObject _packageView, Action<C2010_Connection, GameObject> _Callback, C3061_PackageData _packageData = null, float _waitBeforeStart = 0f, bool _reversed = false, bool finish = false)
        {
            // The view is passed in, so createdPackage is false and arrival neither destroys it
            // nor plays its disappear animation; the caller owns it.
            C3051_Package package = CreatePackage(_connection, _packageView, _Callback, _waitBeforeStart, _reversed || finish, false, _packageData);
            DispatchPackage(package);
        }

        /// <summary>
        /// Creates and immediately sends a new package between the two locations. The package will be instantiated using the given prefab.
        /// </summary>
        /// <param name="_preferedStartObject">The preferred start position of the newly created package. Needs to be one of the 2 endpoints of the connection.</param>
        public void CreateAndSendPackage(C2010_Connection _connection, GameObject _packagePrefab, Action<C2010_Connection, GameObject> _Callback, T2020_ObjectTileInstance _preferedStartObject, C3061_PackageData _packageData = null, float _waitBeforeStart = 0f)
        {
            //Start position should be the oposite if the default value if we wish to send a data message instead of a key. 
            bool isDataMessage = _connection.StartObject != _preferedStartObject;

            //Start position or target position
            Vector3 startPos = isDataMessage ? _connection.GetTargetPosWorld() : _connection.GetStartPosWorld();

            //Instantiate the new package 
            GameObject paketReference = C3030_DataPackageAnimationManager.ShowPackage(_packagePrefab, startPos);

            //Create the new package
            C3051_Package package = CreatePackage(_connection, paketReference, _Callback, _waitBeforeStart, isDataMessage, true, _packageData);

            //Send the new package
            DispatchPackage(package);
        }

        /// <summary>
        /// Starts the animation coroutine and stores the package in the ActivePackages list of its connection instance.
        /// </summary>
        private void DispatchPackage(C3051_Package _package)
        {
            // The package is registered before the coroutine starts, so ActivePackages already
            // contains it during the initial wait.
            _package.connection.ActivePackages.Add(_package.packageInstance);

            //Start animation coroutine
            StartCoroutine(
                C3020_DataPackageAnimation.DataPaketAnimation(
                    _package,
                    OnPackageArrived,
                    _package.packageInstance,
                    _package.waitBeforeStart,
                    _package.reversed
                )
            );
        }

        /// <summary>
        /// Removes the GameObject reference from the connection's ActivePackages list. If the package was created for the requested animation, it will be destroyed.
        /// </summary>
        private void OnPackageArrived(C3051_Package _package, GameObject _packageInstance)
        {
            //remove the package from the connection instance
            _package.connection.ActivePackages.Remove(_packageInstance);

            /*
             * Play the delete animation of the package if the package was created by the data package sender.
             * If the package was sent from outside, the target component is resposible for the package.
             */
            if (_package.createdPackage)
            {
                // Only packages this sender instantiated are destroyed here; the callback below
                // still receives the instance while its disappear animation plays.
                C3030_DataPackageAnimationManager.PlayAnimationAndDestroy(_packageInstance);
            }

            //Set data if exists at the receiving tile
            if (_package.data != null)
            {
                // A reversed package ends at the start endpoint, so that one receives the data.
                (_package.reversed ? _package.connection.StartObject : _package.connection.TargetObject).SetPackageData(_package.data);
            }

            //Invoke callback
            _package.callback.Invoke(_package.connection, _packageInstance);
        }

        /// <summary>
        /// Creates a new package based on the given information.
        /// </summary>
        public C3051_Package CreatePackage(C2010_Connection _connection, GameObject _packageObject, Action<C2010_Connection, GameObject> _Callback, float _waitBeforeStart, bool _reversed, bool _createdPackage, C3061_PackageData _data)
        {
            return new C3051_Package(_connection, _packageObject, _Callback, _waitBeforeStart, _reversed, _createdPackage, _data);
        }

    }
}
