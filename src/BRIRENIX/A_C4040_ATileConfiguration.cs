using UnityEngine;
using TMPro;
using System;

using Syvadex.Events;

namespace BRIRENIX
{
    /// <summary>
    /// Base for gateway configuration flows: opens the connection, sends one config package from
    /// start to target and then reports completion.
    /// </summary>
    public abstract class A_C4040_ATileConfiguration
    {
        protected C1020_ConnectionManagerModel model;

        protected GameObject configPaketPrefab;

        /// <summary>
        /// Blocks a second package while one is in flight; it is cleared only in ConfigDone.
        /// </summary>
        protected bool isSending = false;

        protected Action<C2010_Connection> animationDoneCallback = (C2010_Connection a) => { };


        public A_C4040_ATileConfiguration(
            C1020_ConnectionManagerModel _model, GameObject _configPaketPrefab)
        {
            model = _model;

            configPaketPrefab = _configPaketPrefab;
        }

        public abstract void RegisterIncomingEvents();
        public abstract void UnregisterIncomingEvents();


        #region sending data

        //--------------------------------------------------------------------------
        public void ShowSendConfigTarget(C2010_Connection _connection, Action<C2010_Connection> _AnimationDoneCallback)
        {
            animationDoneCallback = _AnimationDoneCallback;

            ShowConfigWindow(_connection);
        }
        protected abstract void ShowConfigWindow(C2010_Connection _connection);

        // ACTIVATE SENDING START BY PLAYER AND SET CLOSE per default (Player has to pay attention) - second one is without this tutorial
        // if secured connection is true (sending possible) -> show target with value to receive (target can close before if wrong value was set)
        protected virtual void SendConfig(C2010_Connection _connection)
        {
            // A second send while a package is in flight would lock a connection that ConfigDone
            // never releases.
            if (isSending)
            {
                return;
            }

            // Locks player edits for the whole send; ConfigDone releases the lock.
            _connection.isImmutable = true;
            _connection.Open(SendPackage, _connection.StartObject, true);
        }


        //--------------------------------------------------------------------------
        protected virtual void SendPackage(C2010_Connection _connection)
        {
            if (isSending)
            {
                return;
            }

            isSending = true;
            /*
             * Here we use C3050 for creating the package animation and sending it along the line.
             * When the package has arrived at the other end, the callback method is triggered.
             */

            C3050_DataPackageSender.instance.CreateAndSendPackage(_connection, configPaketPrefab, ConfigDone, _connection.TargetObject, null);
        }

        //--------------------------------------------------------------------------
        protected virtual void ConfigDone(C2010_Connection _connection, GameObject _paket)
        {
            // Clear the flags before the callback so it can start another configuration.
            isSending = false;

            _connection.isImmutable = false;

            _connection.Close(true);
            // The sender already destroys packages it created, so this is a second Destroy on the
            // same object.
            GameObject.Destroy(_paket);

            animationDoneCallback.Invoke(_connection);
        }
        #endregion
    }
}
