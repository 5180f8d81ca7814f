/*
 * Runs the guided pairing of a unidirectional connection as a chain of dialog callbacks. A pairing
 * dialog appears in the middle of the path; its button shows an encrypt dialog at the start cell
 * and spawns the key package. That dialog's button sends the package to the target while the line
 * opens. On arrival a done dialog appears, and its button unlocks the connection and calls the
 * stored callback. The map and callback fields are set in EncryptConnection and read by the later
 * steps, so a second pairing started mid-chain would overwrite them. The package object is kept in
 * the connection's currentPackage between steps.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections.Generic;
using System;

using Syvadex.Events;

namespace BRIRENIX
{
    public class C4020_UnidirectionalConnectionEncryption
    {
        /// <summary>
        /// Only stored here; the dialog helper instantiates them.
        /// </summary>
        private GameObject startPairingDialogPrefab, startEncryptDialogPrefab;  //prefab of dialog to begin paring and for encryption process
        private GameObject donePairingDialogPrefab;
        private GameObject dataPaketPrefab;

        /// <summary>
        /// Fetched in EncryptConnection; StartPairing and SendPaketDone read it, so they work only
        /// after that call.
        /// </summary>
        private Tilemap map;                                                        //save tilemap with secured connection information

        /// <summary>
        /// Replaced on each EncryptConnection call and invoked when the final dialog's button is
        /// pressed.
        /// </summary>
        private Action<C2010_Connection> animationDoneCallback = (C2010_Connection a) => { };


        #region INIT

        //--------------------------------------------------------------------------
        public C4020_UnidirectionalConnectionEncryption(
            GameObject _startPairingDialogPrefab,
            GameObject _startEncryptDialogPrefab,
            GameObject _donePairingDialogPrefab,
            GameObject _dataPaketPrefab)
        {
            startPairingDialogPrefab = _startPairingDialogPrefab;
            startEncryptDialogPrefab = _startEncryptDialogPrefab;
            donePairingDialogPrefab = _donePairingDialogPrefab;

            dataPaketPrefab = _dataPaketPrefab;
        }
        #endregion


        #region encrypt

        //--------------------------------------------------------------------------
        public void EncryptConnection(C2010_Connection _connection, Action<C2010_Connection> _AnimationDoneCallback)
        {
            animationDoneCallback = _AnimationDoneCallback;

            map = M2010_TilemapKeeper.instance.GetConnectionTilemap();
            /*
             * disable connection interaction
             * show keys on both sides
             * pairing dialog etc..
             */
            _connection.CreateSecurityIcons(map);

            _connection.ShowKeyStart(map);
            _connection.ShowKeyTarget(map);
            _connection.CreateSecurityModules(map);
            _connection.OpenSecurityModule();
            // Keeps the connection from being edited until ConnectionEstablished clears the flag.
            _connection.isImmutable = true;

            // Dialog anchor at the middle of the changeable path, which needs at least one cell.
            // With 4 cells, halfIndex is 2 and the anchor is the centre between cells 1 and 2.
            // With 5 cells, halfIndex is also 2 and the anchor is cell 2 itself.
            List<Vector3Int> path = _connection.GetChangeablePath();
            int halfIndex = Mathf.FloorToInt(path.Count / 2f);
            Vector3 middle = path.Count % 2 == 0 ? U1000_TilemapUtilities.GetWorldSpaceCenter(path[halfIndex], path[halfIndex - 1], map) : map.CellToWorld(path[halfIndex]);

            // Pressing this dialog's button calls StartPairing.
            UI1000_ConnectionOneButtonDialog.ShowDialog(startPairingDialogPrefab, middle, StartPairing, _connection, Color.clear);
        }

        //--------------------------------------------------------------------------
        private void StartPairing(UI1000_ConnectionOneButtonDialog _dialog, C2010_Connection _connection)
        {
            E1010_Events.OnStartEncryption.Invoke();

            // The package spawns at the start cell's world position, and the encrypt dialog
            // appears at the same spot.
            Vector3 position = map.CellToWorld(_connection.GetStartPos());

            //show datapaket
            _connection.currentPackage = C3030_DataPackageAnimationManager.ShowPackage(dataPaketPrefab, position);

            //play animation of putting a key into PC
            _connection.PlayStartKeyAnimation(true);

            // The connection is locked before the encrypt dialog is shown.
            _connection.LockConnection(true);
            UI1000_ConnectionOneButtonDialog.ShowDialog(startEncryptDialogPrefab, position, EncryptingDone, _connection, _connection.connectionColor);
        }

        //--------------------------------------------------------------------------
        private void EncryptingDone(UI1000_ConnectionOneButtonDialog _dialog, C2010_Connection _connection)
        {
            //play animation of retrieving a key from PC
            _connection.PlayStartKeyAnimation(false);

            // The package is passed in, not created by the sender, so the sender does not destroy
            // it on arrival; ConnectionEstablished removes it. With null data, no tile receives
            // package data.
            C3050_DataPackageSender.instance.SendPackage(_connection, _connection.currentPackage, SendPaketDone, null);

            // The line opens while the package travels. LineDrawingDone then plays the channel
            // effect independently of SendPaketDone.
            _connection.Open(LineDrawingDone);
        }

        //--------------------------------------------------------------------------
        private void LineDrawingDone(C2010_Connection _connection)
        { 
            //called after line was drawn so cannel can be animated
            Vector3 position = _connection.GetPathCenter();

            //start animation of security channel
            E1010_Events.OnNewCommunicationChannel.Invoke(position, true);
        }

        //--------------------------------------------------------------------------
        private void SendPaketDone(C2010_Connection _connection, GameObject _paket)
        {
            // Runs when the package reaches the target; the done dialog is anchored at the target
            // cell.
            Vector3 position = map.CellToWorld(_connection.GetTargetPos());

            //play animation of putting a key into server
            _connection.PlayTargetKeyAnimation(true, true);

            UI1000_ConnectionOneButtonDialog.ShowDialog(donePairingDialogPrefab, position, ConnectionEstablished, _connection, _connection.connectionColor);
        }

        //--------------------------------------------------------------------------
        private void ConnectionEstablished(UI1000_ConnectionOneButtonDialog _dialog, C2010_Connection _connection)
        {
            // Undoes the locks set in EncryptConnection: editing is allowed again, and the keys
            // and security modules are hidden.
            _connection.isImmutable = false;
            _connection.HideKeys();
            _connection.CloseSecurityModules();

            // The fade-out coroutine is only started here, so the callback runs while the package
            // is still disappearing.
            C3030_DataPackageAnimationManager.PlayAnimationAndDestroy(_connection.currentPackage);
            animationDoneCallback.Invoke(_connection);
        }
        #endregion
    }
}
