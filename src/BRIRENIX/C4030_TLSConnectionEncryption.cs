using DG.Tweening;
using System;
using UnityEngine;

namespace BRIRENIX
{
    /// <summary>
    /// Drives the animated handshake as a chain of pop-ups and package sends; each step starts only
    /// when the previous pop-up is hidden or its package arrives, and ConnectionEstablished ends
    /// the chain.
    /// </summary>
    public class C4030_TLSConnectionEncryption
    {
        #region variables

        /// <value>
        /// references to the connection manager model
        /// </value>
        private C1020_ConnectionManagerModel model;

        /// <value>
        /// references the start popUp Element
        /// </value>
        private P5021_TutorialMapPopUp startTLSPopUp;

        /// <value>
        /// references the send Hello popUp Element
        /// </value>
        private P5021_TutorialMapPopUp sendHelloPopUp;

        /// <value>
        /// references the received Hello popUp Element
        /// </value>
        private P5021_TutorialMapPopUp receivedHelloPopUp;

        /// <value>
        /// references the check cert popUp Element
        /// </value>
        private P5021_TutorialMapPopUp checkCertPopUp;

        /// <value>
        /// references the generateMaster popUp Element
        /// </value>
        private P5021_TutorialMapPopUp generateMasterPopUp;

        /// <value>
        /// references the TLS complete popUp Element
        /// </value>
        private P5021_TutorialMapPopUp TLSCompletePopUp;

        private GameObject helloPaketPrefab;
        private GameObject helloPaketInstance;

        private GameObject certPaketPrefab;
        private GameObject certPaketInstance;

        private GameObject keySharePaketPrefab;
        private GameObject keySharePaketInstance;

        private GameObject donePaketPrefab;
        private GameObject donePaketInstance;

        /// <summary>
        /// Connection of the handshake in progress; every ShowDialog call overwrites it, so only
        /// one handshake can run at a time.
        /// </summary>
        private C2010_Connection currentConnection;

        /// <value>
        /// The callback which is invoked when the animation is done
        /// </value>
        private Action<C2010_Connection> animationDoneCallback = (a) => { };
        #endregion

        #region Constructur
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_model"> The connection manager model </param>
        /// <param name="_startTLSPopUp"> The Popup for starting TLS </param>
        /// <param name="_sendHelloPopUp"> The Popup for send Hello </param>
        /// <param name="_receivedHelloPopUp"> The Popup for Received Hello </param>
        /// <param name="_checkCertPopUp"> The Popup for Check Cert </param>
        /// <param name="_generateMasterPopUp"> The popup for generate Master key </param>
        /// <param name="_TLSCompletePopUp"> The popup for setting the tls complete </param>
        /// <param name="_helloPaketPrefab"> The hello paket prefab </param>
        /// <param name="_certPaketPrefab"> The cert paket prefab </param>
        /// <param name="_keySharePaketPrefab"> The key share paket prefab </param>
        /// <param name="_donePaketPrefab"> The paket for important informations </param>
        public C4030_TLSConnectionEncryption(C1020_ConnectionManagerModel _model,
            P5021_TutorialMapPopUp _startTLSPopUp,
            P5021_TutorialMapPopUp _sendHelloPopUp,
            P5021_TutorialMapPopUp _receivedHelloPopUp,
            P5021_TutorialMapPopUp _checkCertPopUp,
            P5021_TutorialMapPopUp _generateMasterPopUp,
            P5021_TutorialMapPopUp _TLSCompletePopUp,
            GameObject _helloPaketPrefab,
            GameObject _certPaketPrefab,
            GameObject _keySharePaketPrefab,
            GameObject _donePaketPrefab)
        {
            model = _model;
            startTLSPopUp = _startTLSPopUp;
            sendHelloPopUp = _sendHelloPopUp;
            receivedHelloPopUp = _receivedHelloPopUp;
            checkCertPopUp = _checkCertPopUp;
            generateMasterPopUp = _generateMasterPopUp;
            TLSCompletePopUp = _TLSCompletePopUp;

            helloPaketPrefab = _helloPaketPrefab;
            certPaketPrefab = _certPaketPrefab;
            keySharePaketPrefab = _keySharePaketPrefab;
            donePaketPrefab = _donePaketPrefab;
        }

        /// <summary>
        /// Shows the current dialog.
        /// </summary>
        /// <param name="_popUp"> The popup </param>
        /// <param name="_position"> The position of the popup </param>
        /// <param name="_callback"> The callback if popup is closed </param>
        /// <param name="_connection"> the connection that belongs to the package </param>
        private void ShowDialog(P5021_TutorialMapPopUp _popUp, Vector3Int _position, Action _callback, C2010_Connection _connection)
        {
            // Stored because the onHidePopUp callbacks take no arguments and read the connection
            // from this field.
            currentConnection = _connection;
            _popUp.ShowAt(_position);
            // Each callback unregisters itself when it runs; without that, a later hide of the
            // same pop-up would fire the step again.
            _popUp.onHidePopUp.Register(_callback);
        }

        /// <summary>
        /// Starts the TLS connection animation.
        /// </summary>
        /// <param name="_connection"> The connection that belongs to the startup. </param>
        public void StartTLSConnection(C2010_Connection _connection, Action<C2010_Connection> _AnimationDoneCallback)
        {
            // Locks the connection for the whole animation; only ConnectionEstablished unlocks it.
            _connection.isImmutable = true;

            animationDoneCallback = _AnimationDoneCallback;

            _connection.CreateSecurityIcons(model.PositionTilemap);
            _connection.ShowTLS(true);

            ShowDialog(startTLSPopUp, _connection.GetPathCenterCell(), ShowSendHelloMessageStart, _connection);
        }

        /// <summary>
        /// The package sent from here is stored in keySharePaketInstance although it is built from
        /// the hello prefab; SendKeyExchangeAndDoneFromStart and
        /// ShowGenerateSharedSecretMessageTarget read it back from that field.
        /// </summary>
        private void ShowSendHelloMessageStart()
        {
            startTLSPopUp.onHidePopUp.Unregister(ShowSendHelloMessageStart);

            E1010_Events.OnStartEncryption.Invoke();

            currentConnection.CreateSecurityModules(model.PositionTilemap);
            currentConnection.OpenSecurityModule();
            currentConnection.ShowKeyStart(model.PositionTilemap, new Color());

            keySharePaketInstance = C3030_DataPackageAnimationManager.ShowPackage(helloPaketPrefab, currentConnection.GetStartPosWorld());
            // Saturation 0.7 to 0.9 with value and alpha fixed at 1 keeps the package colour vivid
            // and fully opaque, with only the hue left random.
            C3030_DataPackageAnimationManager.SetPackageColor(keySharePaketInstance, UnityEngine.Random.ColorHSV(0f, 1f, 0.7f, 0.9f, 1f, 1f, 1f, 1f));
            currentConnection.Open(LineDrawingDone, null, false);

            // The check-certificate pop-up follows directly; the send pop-up and the
            // received-hello pop-up are never shown in this chain.
            ShowDialog(checkCertPopUp, currentConnection.GetStartPos(), SendKeyExchangeAndDoneFromStart, currentConnection);
        }

        private void LineDrawingDone(C2010_Connection _connection)
        {
            E1010_Events.OnNewCommunicationChannel.Invoke(_connection.GetPathCenter(), true);
        }

        private void SendKeyExchangeAndDoneFromStart()
        {
            checkCertPopUp.onHidePopUp.Unregister(SendKeyExchangeAndDoneFromStart);

            C3050_DataPackageSender.instance.SendPackage(currentConnection, keySharePaketInstance, ShowGenerateSharedSecretMessageTarget);
        }

        private void ShowGenerateSharedSecretMessageTarget(C2010_Connection _connection, GameObject _paket)
        {
            // Both ends are locked once the package arrives, the start before the target key is
            // shown.
            _connection.connectionSecurityStart.LockConnection();

            _connection.ShowKeyTarget(model.PositionTilemap, new Color());
            _connection.PlayTargetKeyAnimation(true, false);
            _connection.connectionSecurityTarget.LockConnection();

            C3030_DataPackageAnimationManager.PlayAnimationAndDestroy(keySharePaketInstance, E1010_Events.OnNewSuccessfulAuthentication, _connection.GetTargetPosWorld());

            // The done package is created at the target here so SendDoneFromTarget can send it
            // back to the start.
            donePaketInstance = C3030_DataPackageAnimationManager.ShowPackage(donePaketPrefab, _connection.GetTargetPosWorld());

            ShowDialog(generateMasterPopUp, _connection.GetTargetPos(), SendDoneFromTarget, _connection);
        }

        private void SendDoneFromTarget()
        {
            generateMasterPopUp.onHidePopUp.Unregister(SendDoneFromTarget);

            currentConnection.PlayTargetKeyAnimation(false, false);

            // The done package is only destroyed in ConnectionEstablished, after the final pop-up
            // closes.
            C3050_DataPackageSender.instance.SendPackage(currentConnection, donePaketInstance, ShowTLSCompleteMessageStart, finish: true);
        }

        private void ShowTLSCompleteMessageStart(C2010_Connection _connection, GameObject _paket)
        {
            _connection.PlayStartKeyAnimation(true, true);
            ShowDialog(TLSCompletePopUp, _connection.GetStartPos(), ConnectionEstablished, _connection);
        }

        private void ConnectionEstablished()
        {
            TLSCompletePopUp.onHidePopUp.Unregister(ConnectionEstablished);

            C3030_DataPackageAnimationManager.PlayAnimationAndDestroy(donePaketInstance);

            // Undoes the lock set in StartTLSConnection before the caller is told the animation is
            // done.
            currentConnection.isImmutable = false;
            currentConnection.PlayStartKeyAnimation(true, false);
            currentConnection.HideKeys();
            currentConnection.CloseSecurityModules();

            animationDoneCallback.Invoke(currentConnection);
        }
        #endregion
    }

}
