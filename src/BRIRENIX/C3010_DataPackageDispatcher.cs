/*
 * Sends data packages along connections on game-clock ticks. Each quarter-hour, hour, day, month
 * or year event passes every current connection with the matching dispatch rate to Dispatch, which
 * queues collected-dispatch connections and sends the rest at once. SendDispatch filters out
 * connections that are not ready and opens and locks the line unless packages already travel on
 * it; the sender then creates the package. PackageArrived closes idle lines and, once no dispatch
 * is in flight, sends the queued connections. Reset clears the shared counter and queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX {
public class C3010_DataPackageDispatcher : MonoBehaviour {
    public C1020_ConnectionManagerModel model;
    public GameObject                   dataPaketPrefab;
    
    public C3050_DataPackageSender      sender;

    public float                        waitBeforeDispatch = 1;
    
    /// <summary>
    /// Collected-dispatch connections waiting until no dispatch is in flight; a connection can be
    /// queued more than once across ticks.
    /// </summary>
    private Queue<C2010_Connection> delayedPackages = new Queue<C2010_Connection>();
    /// <summary>
    /// Counts dispatches that passed every check and whose package has not yet arrived.
    /// </summary>
    private int currentDispatches = 0;
    
    private void OnEnable() {
        E1010_Events.Reset.Register(Reset);
        E1010_Events.NewQuarterHour.Register(NewQuarterHour);
        E1010_Events.NewDateHour.Register(NewHour);
        E1010_Events.NewDay.Register(NewDay);
        E1010_Events.NewMonth.Register(NewMonth);
        E1010_Events.NewYear.Register(NewYear);
    }

    private void OnDisable() {
        E1010_Events.Reset.Unregister(Reset);
        E1010_Events.NewQuarterHour.Unregister(NewQuarterHour);
        E1010_Events.NewDateHour.Unregister(NewHour);
        E1010_Events.NewDay.Unregister(NewDay);
        E1010_Events.NewMonth.Unregister(NewMonth);
        E1010_Events.NewYear.Unregister(NewYear);
    }

    /// <summary>
    /// Reset removes the connections and the packages on them, so no running dispatch will arrive.
    /// </summary>
    private void Reset() {
        delayedPackages.Clear();
        currentDispatches = 0;
    }

    private void NewQuarterHour(DateTime _newDateTime) {
        foreach (C2010_Connection connection in model.currentConnections.Values.Where(connection => connection.GetDispatchRate() == DispatchRate.QuarterHourly)) {
            Dispatch(connection);
        }
    }
    
    private void NewHour(DateTime _newDateTime) {
        foreach (C2010_Connection connection in model.currentConnections.Values.Where(connection => connection.GetDispatchRate() == DispatchRate.Hourly)) {
            Dispatch(connection);
        }
    }

    private void NewDay(DateTime _newDateTime) {
        foreach (C2010_Connection connection in model.currentConnections.Values.Where(connection => connection.GetDispatchRate() == DispatchRate.Daily)) {
            Dispatch(connection);
        }
    }
    
    private void NewMonth(DateTime _newDateTime) {
        foreach (C2010_Connection connection in model.currentConnections.Values.Where(connection => connection.GetDispatchRate() == DispatchRate.Monthly)) {
            Dispatch(connection);
        }
    }
    
    private void NewYear(DateTime _newDateTime) {
        foreach (C2010_Connection connection in model.currentConnections.Values.Where(connection => connection.GetDispatchRate() == DispatchRate.Yearly)) {
            Dispatch(connection);
        }
    }

    private void Dispatch(C2010_Connection _connection) {
        if (_connection.IsCollectedDispatch()) {
            delayedPackages.Enqueue(_connection);
        } else {
            SendDispatch(_connection);
        }
    }

    /// <summary>
    /// Queued connections go through the same checks, and any that fail are dropped from the queue.
    /// </summary>
    private void SendDelayed() {
        while (delayedPackages.Count > 0) {
            SendDispatch(delayedPackages.Dequeue());
        }
    }
    
    

    private void SendDispatch(C2010_Connection _connection) {
        if (!_connection.IsCorrectAndReady()) {
            return; 
        }

        // Equivalent to isEncryptable && !isEncrypted: an encryptable connection is sent only
        // after SecureConnection.
        if (_connection.isEncryptable && (!_connection.isEncryptable || !_connection.isEncrypted)) {
            return; //Do not dispatch unencripted connections.
        }

        if (!_connection.StartObject.tile.CanSendPackages || !_connection.TargetObject.tile.CanRecievePackages) {
            return;
        }

        if (!_connection.StartObject.HasData()) {
            return;
        }

        // Counted before the line opens, so queued dispatches are not flushed while this one is
        // still opening.
        currentDispatches++;
        // Packages already on the line mean it is open, so the package is sent without a new
        // opening animation.
        if (_connection.ActivePackages.Count>0) {
            OnConnectionEstablished(_connection);
        } else {
            _connection.Open(OnConnectionEstablished,
                             null, true);
        }
    }
    
    private void OnConnectionEstablished(C2010_Connection _connection) {
        sender.CreateAndSendPackage(_connection,
                                    dataPaketPrefab,
                                    PackageArrived, _connection.StartObject, _connection.StartObject.GetPackageData(), waitBeforeDispatch);
    }

    private void PackageArrived(C2010_Connection _connection, GameObject _paket) {
        // The guard keeps the count at zero when Reset has cleared it while packages were still
        // travelling.
        if (currentDispatches > 0) {
            currentDispatches--;
        }
        // The connection stays open while other packages still travel on it.
        if (_connection.ActivePackages.Count>0) {
            return;
        }

        _connection.Close(true);
        // Queued connections are sent only from here, so they wait for an arrival that leaves no
        // dispatch in flight.
        if (currentDispatches == 0) {
            SendDelayed();
        }
    }
}
}
