/*
 * Routes newly built connections through encryption. TLS connections get a guided handshake from
 * C4030, or a skipped version with timed effects. Unidirectional ones wait until a tutorial pop-up
 * closes and then run C4020's pairing dialogs, or also skip. Each route passes
 * OnConnectionEncrypted as its finish: it animates the tiles, then secures the connection and
 * either hands over to EMT configuration or calls the stored done callback. EncryptInstantly
 * secures and configures a connection with no animation and no callback. The helper objects are
 * built in Awake, which Unity runs before OnEnable registers their events.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Tilemaps;
using System.Collections;
using System;
using System.Collections.Generic;

using Syvadex.Events;

namespace BRIRENIX
{
    public class C4010_ConnectionEncryption : MonoBehaviour
    {
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the old field name. Encryption compares
        /// each closing pop-up with this opener's pop-up.
        /// </summary>
        [FormerlySerializedAs("EncryptionPredecessor")]
        public TUT1020_TutorialPopUpOpener EncryptionTriggerWindow;

        /// <summary>
        /// Singleton reference set in Awake.
        /// </summary>
        public static C4010_ConnectionEncryption instance;

        public C1020_ConnectionManagerModel model;

        /// <summary>
        /// Both encryption helpers are built in Awake from the prefab fields below.
        /// </summary>
        private C4020_UnidirectionalConnectionEncryption unidirectionalEncryption;
        private C4030_TLSConnectionEncryption tlsEncryption;

        /// <summary>
        /// EMTConfiguration is given GWAConfiguration, so it must be built after it.
        /// </summary>
        private C4041_GWAConfiguration GWAConfiguration;
        private C4042_EMTConfiguration EMTConfiguration;

        //PREFABS
        //references to the tilesetter
        public C1030_SetConnectionTiles tileSetter;

        //two dialogs for start and done of pairing and one for encrypting process
        public GameObject startPairingDialogPrefab, startEncryptDialogPrefab;
        public GameObject donePairingDialogPrefab;

        //data package prefab
        public GameObject dataPaketPrefab;

        public P5021_TutorialMapPopUp startTLSPopUp, sendHelloPopUp, receivedHelloPopUp, checkCertPopUp, generateMasterPopUp, TLSCompletePopUp;
        public GameObject helloPaketPrefab, certPaketPrefab, keySharePaketPrefab, donePaketPrefab;

        public GameObject configPaketPrefab;

        /// <summary>
        /// Set once the tutorial pop-up has closed. After that, every unidirectional connection
        /// skips the pairing tutorial until Reset clears the flag.
        /// </summary>
        private bool hasUnidirectionalConnection = false;
        /// <summary>
        /// The connection waiting for the tutorial pop-up to close. It holds at most one, and a
        /// later qualifying Encrypt call replaces it.
        /// </summary>
        private C2010_Connection currentConnection;

        /// <summary>
        /// Shared by all routes. Each Encrypt call overwrites it, so the latest caller's callback
        /// is the one invoked.
        /// </summary>
        private Action<C2010_Connection> encryptionDoneCallback = (C2010_Connection a) => { };


        #region INIT 

        void Awake()
        {
            //#SINGLETON#
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Debug.Log("Double Singleton - destroy " + gameObject.name);
                Destroy(gameObject);
            }

            // Built here rather than in OnEnable because OnEnable registers events on the
            // configuration objects straight away.
            unidirectionalEncryption = new C4020_UnidirectionalConnectionEncryption(startPairingDialogPrefab, startEncryptDialogPrefab, donePairingDialogPrefab, dataPaketPrefab);
            tlsEncryption = new C4030_TLSConnectionEncryption(model, startTLSPopUp, sendHelloPopUp, receivedHelloPopUp, checkCertPopUp, generateMasterPopUp, TLSCompletePopUp,
                                                                helloPaketPrefab, certPaketPrefab, keySharePaketPrefab, donePaketPrefab);

            // The null checks mean the configurations are built only once, even if Awake runs
            // again.
            if (GWAConfiguration == null)
                GWAConfiguration = new C4041_GWAConfiguration(model, configPaketPrefab);
            if (EMTConfiguration == null)
                EMTConfiguration = new C4042_EMTConfiguration(model, configPaketPrefab, GWAConfiguration);
        }

        //--------------------------------------------------------------------------
        private void OnEnable()
        {
            // Each registration here is undone in OnDisable, so a disabled object stops reacting
            // to resets and pop-up closes.
            E1010_Events.Reset.Register(Reset);
            E1010_Events.HideMapTutorialPopUp.Register(Encryption);

            GWAConfiguration.RegisterIncomingEvents();
            EMTConfiguration.RegisterIncomingEvents();
        }

        //--------------------------------------------------------------------------
        private void OnDisable()
        {
            E1010_Events.Reset.Unregister(Reset);
            E1010_Events.HideMapTutorialPopUp.Unregister(Encryption);

            GWAConfiguration.UnregisterIncomingEvents();
            EMTConfiguration.UnregisterIncomingEvents();
        }

        //--------------------------------------------------------------------------
        private void Reset()
        {
            hasUnidirectionalConnection = false;
        }
        #endregion


        #region encryption

        //--------------------------------------------------------------------------
        public void Encrypt(C2010_Connection _connection, Action<C2010_Connection> _encryptionDoneCallback)
        {
            // Stored before branching because it is read asynchronously, after the tiles finish
            // animating.
            encryptionDoneCallback = _encryptionDoneCallback;

            //distinguish between TLS and Unidirectional
            if (_connection.isTLS)
            {
                // The guided TLS handshake runs only for a new connection whose two tiles both
                // allow the dialog; otherwise only the skip effects play.
                if (_connection.StartObject.tile.ShowEncryptionDialog && _connection.TargetObject.tile.ShowEncryptionDialog && _connection.isNew)
                {
                    tlsEncryption.StartTLSConnection(_connection, OnConnectionEncrypted);
                }
                else
                {
                    SkipTLSEncryption(_connection);
                }
                return;
            }


            //Show Unidirectional Tutorial window
            if (!hasUnidirectionalConnection && _connection.StartObject.tile.ShowEncryptionDialog && _connection.TargetObject.tile.ShowEncryptionDialog && _connection.isNew)
            {
                // Nothing runs yet. Encryption starts pairing once the trigger pop-up closes.
                currentConnection = _connection;
            }
            else
            {
                //skip tutorial, e.g. for a second connection player will not need a tutorial anymore
                SkipUnidirectionalEncryption(_connection);
            }
        }

        //--------------------------------------------------------------------------
        private void Encryption(P5020_TutorialBoxPopUp window)
        {
            // Every other pop-up that closes is ignored.
            if(window != EncryptionTriggerWindow.TutorialMapPopUp)
            {
                return;
            }

            // Pairing starts and the pending slot is cleared, so closing the pop-up again does not
            // restart it.
            if (currentConnection != null)
            {
                unidirectionalEncryption.EncryptConnection(currentConnection, OnConnectionEncrypted);
                currentConnection = null;
            }

            // Set even when nothing was pending, so closing the pop-up alone ends the tutorial for
            // later connections.
            hasUnidirectionalConnection = true;
        }

        //--------------------------------------------------------------------------
        public void EncryptInstantly(C2010_Connection _connection)
        {
            // Secures the connection at once, with no tile animation and no done callback.
            _connection.CreateSecurityIcons(model.PositionTilemap);
            _connection.SecureConnection();

            // A GWA–SMGW pair also configures the SMGW and fires both change events.
            if (_connection.IsConnectionOfTypes(typeof(T1025_GWATile), typeof(T1022_SMGWTile)))
            {
                _connection.ConfigurateSMGW();
                E1010_Events.OnConnectionsChanged.Invoke();
                E1010_Events.OnSMGWConfigurated.Invoke();
            }
            if (_connection.IsConnectionOfTypes(typeof(T1025_GWATile), typeof(T1023_EMTTile)))
            {
                // The EMT tile may be either endpoint, so the start object is tried first and then
                // the target.
                var emtTile = _connection.StartObject as T2023_EMTTileInstance;
                if(emtTile != null)
                {
                    emtTile.EMTConfigDone(_connection);
                }
                else
                {
                    emtTile = _connection.TargetObject as T2023_EMTTileInstance;
                    if(emtTile != null)
                        emtTile.EMTConfigDone(_connection);
                }
            }
        }

        //--------------------------------------------------------------------------
        private void SkipTLSEncryption(C2010_Connection _connection)
        {
            // The effect coroutine runs alongside the tile animation, because
            // OnConnectionEncrypted is called straight away and does not wait for it.
            StartCoroutine(SendTLSSkipPoints(_connection));
            _connection.CreateSecurityIcons(model.PositionTilemap);
            // OnConnectionEncrypted leads to encryptionDoneCallback when the tiles finish
            // animating.
            OnConnectionEncrypted(_connection);
        }

        //--------------------------------------------------------------------------
        private void SkipUnidirectionalEncryption(C2010_Connection _connection)
        {
            StartCoroutine(SendUnidirectionalSkipPoints(_connection));
            _connection.CreateSecurityIcons(model.PositionTilemap);
            OnConnectionEncrypted(_connection);
        }

        #endregion


        #region encrypted method
        //--------------------------------------------------------------------------
        private void OnConnectionEncrypted(C2010_Connection _connection)
        {
            // Once the tile animation finishes, it hands control to
            // OnConnectionEncryptionComplete.
            tileSetter.AnimateConnectionTiles(_connection, OnConnectionEncryptionComplete, _connection.GetNetworkTile());
        }

        //--------------------------------------------------------------------------
        private void OnConnectionEncryptionComplete(C2010_Connection _connection)
        {
            // Listeners are told the connections changed before SecureConnection runs on this one.
            E1010_Events.OnConnectionsChanged.Invoke();
            _connection.SecureConnection();

            // The encrypted-connection event fires only for new connections, at the target's world
            // position.
            if (_connection.isNew)
            {
                E1010_Events.OnNewEncryptedConnection.Invoke(_connection.GetTargetPosWorld());
            }

            //if connection is between smgw/gateway and profile we need to configure gateway as interface
            //or for emt between gateway and emt
            var smgwEnd = _connection.GetEndpoint<T2022_SMGWTileInstance>();
            var gwaEnd = _connection.GetEndpoint<T2025_GWATileInstance>();
            var emtEnd = _connection.GetEndpoint<T2023_EMTTileInstance>();
            // An unconfigured SMGW linked to a GWA registers this connection with the EMT
            // configuration. There is no return, so the EMT check below still runs.
            if (smgwEnd != null && gwaEnd != null && !smgwEnd.isConfigurated)
            {
                EMTConfiguration.SetGWAConfigConnection(_connection);
            }
            // For a GWA–EMT link without a sent contract, the done callback is passed on to the
            // EMT configuration to call later instead of here.
            if (gwaEnd != null && emtEnd != null && !emtEnd.HasSendContract)
            {
                EMTConfiguration.ShowSendConfigTarget(_connection, encryptionDoneCallback);
                return;
            }
            else
            {
                encryptionDoneCallback.Invoke(_connection);
            }
        }


        #endregion


        #region animatePoints when skipping encrypt process
        //--------------------------------------------------------------------------
        // Blue/red pulse, plus bigger circle and hook
        public IEnumerator SendTLSSkipPoints(C2010_Connection _connection)
        {
            // Existing connections get no skip effects.
            if (!_connection.isNew)
            {
                yield break;
            }

            // Steps are spaced 0.2 s apart. With both security chips present, the channel appears
            // at 0.2 s, the authentications at 0.4 s and 0.6 s, the chips at 0.8 s and 1.0 s, and
            // the routine ends at 1.2 s.
            yield return new WaitForSeconds(0.2f);

            Vector3 position = _connection.GetPathCenter();
            E1010_Events.OnNewCommunicationChannel.Invoke(position, true);

            yield return new WaitForSeconds(0.2f);

            E1010_Events.OnNewSuccessfulAuthentication.Invoke(_connection.GetStartPosWorld());

            yield return new WaitForSeconds(0.2f);

            E1010_Events.OnNewSuccessfulAuthentication.Invoke(_connection.GetTargetPosWorld());

            yield return new WaitForSeconds(0.2f);

            // A chip effect fires only when that tile has a chip prefab; skipping it also skips
            // its 0.2 s wait.
            if (_connection.StartObject.tile.securityChipPrefab != null)
            {
                E1010_Events.OnNewSecurityChip.Invoke(_connection.GetStartPosWorld());

                yield return new WaitForSeconds(0.2f);
            }

            if (_connection.TargetObject.tile.securityChipPrefab != null)
            {
                E1010_Events.OnNewSecurityChip.Invoke(_connection.GetTargetPosWorld());

                yield return new WaitForSeconds(0.2f);
            }
        }

        //--------------------------------------------------------------------------
        // Blue/red pulse, plus bigger circle and hook
        public IEnumerator SendUnidirectionalSkipPoints(C2010_Connection _connection)
        {
            // Existing connections get no skip effects.
            if (!_connection.isNew)
            {
                yield break;
            }

            // The same timing without the authentication steps: the channel at 0.2 s and the chips
            // at 0.4 s and 0.6 s. Without chips the routine ends at 0.4 s.
            yield return new WaitForSeconds(0.2f);

            Vector3 position = _connection.GetPathCenter();
            E1010_Events.OnNewCommunicationChannel.Invoke(position, true);

            yield return new WaitForSeconds(0.2f);

            if (_connection.StartObject.tile.securityChipPrefab != null)
            {
                E1010_Events.OnNewSecurityChip.Invoke(_connection.GetStartPosWorld());

                yield return new WaitForSeconds(0.2f);
            }

            if (_connection.TargetObject.tile.securityChipPrefab != null)
            {
                E1010_Events.OnNewSecurityChip.Invoke(_connection.GetTargetPosWorld());

                yield return new WaitForSeconds(0.2f);
            }
        }

        #endregion
    }
}
