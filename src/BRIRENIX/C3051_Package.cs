using System;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Plain holder for one package in flight; the sender fills it and reads it back when the
    /// animation reports arrival.
    /// </summary>
    public class C3051_Package
    {
        public C2010_Connection connection;             /// The connection on which the package will be send
        public GameObject packageInstance;              /// The package GameObject which will be animated
        public Action<C2010_Connection, GameObject> callback;   /// Callback when the animation is done
        public float waitBeforeStart;                   /// wait time before start delivering package
        /// <summary>
        /// When true, the package travels from the target endpoint back to the start endpoint.
        /// </summary>
        public bool reversed;                           /// should the package animation be reversed
        /// <summary>
        /// Decides ownership: when true, the sender destroys packageInstance on arrival, otherwise
        /// the caller must.
        /// </summary>
        public bool createdPackage;                     /// True if the package instance was created by the Data Package Sender
        public C3061_PackageData data;                  //data object that should be saved in the receiving object


        /// <summary>
        /// Create a new package object based on the passed informations.
        /// </summary>
        public C3051_Package(C2010_Connection connection, GameObject packageInstance, Action<C2010_Connection, GameObject> callback, float waitBeforeStart, bool reversed, bool createdPackage, C3061_PackageData data)
        {
            this.connection = connection;
            this.packageInstance = packageInstance;
            this.callback = callback;
            this.waitBeforeStart = waitBeforeStart;
            this.reversed = reversed;
            this.createdPackage = createdPackage;
            this.data = data;
        }
    }
}
