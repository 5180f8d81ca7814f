/*
 * Models one connection between two object tile instances on a tilemap. It holds the path, decides
 * which end is the start, and derives correctness from the connection manager and the extension
 * tiles. It also owns the security icons, keys, chip modules, wireless icon and package objects
 * drawn along the line. SetPath must run first, because most other members read StartObject,
 * TargetObject or the path. The Create methods build the visuals, the Show, Lock and key animation
 * methods toggle them, and RemoveConnection destroys them; Open and Close raise line animation
 * events and can lock or unlock the icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace BRIRENIX {
public class C2010_Connection {
    public string ConnectionID { get; set; }
    /// <summary>
    /// Set only by SetPath; the path getters, centre helpers and extension checks all dereference
    /// it, so they require SetPath to have run.
    /// </summary>
    private           C2011_Path    PathObj                  { get; set; }
    public            bool          isEncryptable;
    public            bool          needsConfiguration;
    public            bool          isWireless;
    public            bool          isTLS;
    public            bool          isAnimating              = false;
    public            GameObject    currentPackage = null;
    /// <summary>
    /// Null until SetPath finds instances at both path ends; after that, StartObject is the end
    /// that matches the connection definition's start tile.
    /// </summary>
    public            T2020_ObjectTileInstance        StartObject              { get; private set; }
    public            T2020_ObjectTileInstance        TargetObject             { get; private set; }
    /// <summary>
    /// Set to true only by SecureConnection; the dispatcher does not send encryptable connections
    /// until then.
    /// </summary>
    public            bool          isEncrypted              { get; private set; }

    /// <summary>
    /// Package objects travelling on this connection; the dispatcher treats a non-empty list as an
    /// already open line, and RemoveConnection destroys the entries.
    /// </summary>
    public List<GameObject> ActivePackages = new List<GameObject>();
    
    public            C2030_ConnectionSecurityIcons connectionSecurityStart;
    public            C2030_ConnectionSecurityIcons connectionSecurityTarget;
    public            C2050_ConnectionSecurityKey   connectionKeyStart;
    public            C2050_ConnectionSecurityKey   connectionKeyTarget;
    public            GameObject                    wirelessIcon;
    public            C2040_SecurityModule          securityModuleStart;
    public            C2040_SecurityModule          securityModuleTarget;
    /// <summary>
    /// Fallback tint for the keys when ShowKeyStart or ShowKeyTarget receive the default colour.
    /// </summary>
    public            Color                         connectionColor;
    public            C1020_ConnectionManagerModel  connectionModel;
    public            bool                          isImmutable;
    /// <summary>
    /// When set, Close skips the removal animation and calls its callback at once.
    /// </summary>
    public            bool                          keepConnectionOpen;
    public            bool isNew = false;
    /// <summary>
    /// Last value seen by hasCorrectnessChanged; it starts false, so a connection that is correct
    /// on its first check reports a change.
    /// </summary>
    public            bool oldCorrectness = false;
    
    
    public bool HasDashedLine() {
        return isWireless;
    }

    public DispatchRate GetDispatchRate() {
        return StartObject?.packageDispatchRate ?? StartObject.tile.defaultDispatchRate;
    }
    
    public bool IsCollectedDispatch() {
        return StartObject.tile.collectedDispatch;
    }
    
    /// <summary>
    /// The unfinished and error variants below ask for the same start and target pair and differ
    /// only in the extra flags passed to GetNetworkTile.
    /// </summary>
    public T1010_ConnectionTile GetNetworkTile() {
        return C1010_ConnectionManager.instance.GetNetworkTile(StartObject.tile, TargetObject.tile);
    }
    
    public T1010_ConnectionTile GetNetworkUnfinishedTile() {
        return C1010_ConnectionManager.instance.GetNetworkTile(StartObject.tile, TargetObject.tile, true);
    }
    
    public T1010_ConnectionTile GetNetworkErrorTile() {
        return C1010_ConnectionManager.instance.GetNetworkTile(StartObject.tile, TargetObject.tile, false, true);
    }

    /// <summary>
    /// Returns the path's own list rather than a copy, so callers that modify it change this
    /// connection's path.
    /// </summary>
    public List<Vector3Int> GetChangeablePath() {
        return PathObj.ChangeablePath;
    }
    
    public List<Vector3Int> GetCompletePath() {
        return PathObj.CompletePath;
    }
    
    /// <summary>
    /// Walks the complete path from its first cell while the cells are extension tiles and returns
    /// the last cell of that leading run. If the path does not begin with an extension tile, it
    /// returns the start object's cell. Example: complete path A,B,C,D with extension tiles A,B
    /// gives B; with only C as an extension tile it gives the start position.
    /// </summary>
    public Vector3Int GetChangeablePathStart() {
        Vector3Int newStart = GetStartPos();
        if(PathObj.ExtensionTiles?.Count > 0) {
            foreach(Vector3Int pos in GetCompletePath()) {
                if(!PathObj.ExtensionTiles.Contains(pos)) {
                    break;
                }
                newStart = pos;
            }
        }

        return newStart;
    }
    
    
    /// <summary>
    /// Mirror of GetChangeablePathStart from the end of the complete path: with A,B,C,D and
    /// extension tiles C,D, D and then C are taken, B stops the loop, and C is returned.
    /// </summary>
    public Vector3Int GetChangeablePathEnd() {
        Vector3Int newEnd = GetTargetPos();
        if(PathObj.ExtensionTiles?.Count > 0) {
            List<Vector3Int> path = GetCompletePath();
            for (int i = path.Count-1; i >= 0; i--) {
                if(!PathObj.ExtensionTiles.Contains(path[i])) {
                    break;
                }
                newEnd = path[i];
            }
        }

        return newEnd;
    }
    
    public Vector3Int GetStartPos() {
        return StartObject.LocalPlace;
    }

    public Vector3Int GetTargetPos() {
        return TargetObject.LocalPlace;
    }
    
    public Vector3 GetStartPosWorld() {
        return M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(StartObject.LocalPlace);
    }

    public Vector3 GetTargetPosWorld() {
        return M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(TargetObject.LocalPlace);
    }

    /// <summary>
    /// Returns the middle cell of the changeable path, or the later of the two middle cells for an
    /// even count: 5 cells give index 2, and 4 cells also give index 2. The path must not be empty.
    /// </summary>
    public Vector3Int GetPathCenterCell() {
        Tilemap map = M2010_TilemapKeeper.GetPositionTilemap();
        List<Vector3Int> path = GetChangeablePath();
        
        return path[Mathf.FloorToInt(path.Count / 2f)];
    }
    
    /// <summary>
    /// An odd count uses the middle cell's world position; an even count uses the world centre
    /// between the two middle cells, for example cells 1 and 2 of a four-cell path.
    /// </summary>
    public Vector3 GetPathCenter() {
        Tilemap map = M2010_TilemapKeeper.GetPositionTilemap();
        List<Vector3Int> path = GetChangeablePath();
        int halfIndex = Mathf.FloorToInt(path.Count / 2f);
        
        if (path.Count % 2 != 0) { //odd number
            return map.CellToWorld(path[halfIndex]);
        }
        return U1000_TilemapUtilities.GetWorldSpaceCenter(path[halfIndex], path[halfIndex-1],map);
    }

    /// <summary>
    /// IsSamePath ignores direction and cell order, so a reversed path with the same cells and end
    /// points counts as unchanged.
    /// </summary>
    public bool hasPathChanged(C2011_Path _newPath) {
        return !PathObj.IsSamePath(_newPath);
    }

    /// <summary>
    /// Stores the new value on each call, so a change is reported once; the next call returns false
    /// until correctness flips again.
    /// </summary>
    public bool hasCorrectnessChanged() {
        bool newCorrect = IsCorrectAndReady();
        bool result = oldCorrectness != newCorrect;
        oldCorrectness = newCorrect;
        return result;
    }
    
    /// <summary>
    /// Configuration is checked only when needsConfiguration is set and the tile pairing is already
    /// correct.
    /// </summary>
    public bool IsCorrectAndReady() {
        bool corr = IsCorrect();
        if (needsConfiguration && corr) {
            corr = IsConfigurated();
        }

        return corr;
    }
    
    /// <summary>
    /// If either end is an SMGW instance, its own result decides, with the start checked first.
    /// Only when neither end is one does it fall back to either end reporting configured, since ??
    /// binds looser than ||.
    /// </summary>
    public bool IsConfigurated() {
        return (StartObject as T2022_SMGWTileInstance)?.IsConfigurated() 
               ?? (TargetObject as T2022_SMGWTileInstance)?.IsConfigurated() 
               ?? StartObject.IsConfigurated() 
               || TargetObject.IsConfigurated();
    }
    
    /// <summary>
    /// The two tile kinds must be allowed to connect, and every extension tile on the path must
    /// belong to this connection's network tile.
    /// </summary>
    public bool IsCorrect() {
        return C1010_ConnectionManager.instance.CanConnectTiles(StartObject.tile, TargetObject.tile) && IsConnectedToCorrectExtenstion();
    }
    
    /// <summary>
    /// Path cells without a connection tile, or whose tile is not an extension, are skipped. Any
    /// extension of a different network tile, compared by tileID, fails the check; an empty
    /// extension list gives true.
    /// </summary>
    public bool IsConnectedToCorrectExtenstion() {
        if (PathObj.ExtensionTiles.Count > 0) {
            var map = M2010_TilemapKeeper.instance.GetConnectionTilemap();
            T1010_ConnectionTile networkTile = GetNetworkTile();
            foreach(Vector3Int pos in PathObj.ExtensionTiles) {
                T1010_ConnectionTile connectionTile = map.GetTile(pos) as T1010_ConnectionTile;
                if (connectionTile!=null && connectionTile.extensionOf != null && connectionTile.extensionOf.tileID != networkTile.tileID) {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Builds an order-independent key by putting the position with the smaller x first, or the
    /// smaller y when x is equal, so both directions give the same ID; z is not compared. Example:
    /// (3,1,0) and (1,5,0) give "(1, 5, 0)(3, 1, 0)" whichever one is the start.
    /// </summary>
    public static string GetConnectionID(Vector3Int _startPos, Vector3Int _targetPos)
    {
        if (_startPos.x == _targetPos.x)
        {
            if (_startPos.y >= _targetPos.y)
            {
                return _targetPos.ToString() + _startPos.ToString();
            }

            return _startPos.ToString() + _targetPos.ToString();
        }

        if (_startPos.x >= _targetPos.x)
        {
            return _targetPos.ToString() + _startPos.ToString();
        }

        return _startPos.ToString() + _targetPos.ToString();
    }

    
    /// <summary>
    /// The path is stored even when an end has no object instance; in that case the end objects
    /// keep their earlier values. Otherwise the ends are ordered so that StartObject has the
    /// definition's start tile, matched by name. The passed path object itself is reversed when it
    /// was drawn the other way, and with no definition the drawn order is kept.
    /// </summary>
    public void SetPath(C2011_Path _path) {
        PathObj = _path;

        T2020_ObjectTileInstance startObj = M1010_ObjectTileInstances.instance.GetObjectInstance(PathObj.StartPos);
        T2020_ObjectTileInstance targetObj = M1010_ObjectTileInstances.instance.GetObjectInstance(PathObj.TargetPos);
        if (startObj == null || targetObj == null) {
            return;
        }
        
        var definition = C1010_ConnectionManager.instance.GetConnectionDefinition(startObj.tile, targetObj.tile);
        if (definition == null || startObj.tile.name == definition.startTile.name) {
            StartObject = startObj;
            TargetObject = targetObj;
        } else {
            PathObj.Reverse();
            StartObject = targetObj;
            TargetObject = startObj;
        }
    }

    /// <summary>
    /// Requires SetPath to have set both ends and a non-empty changeable path. Each lock icon sits
    /// between the changeable part's boundary cell and its first or last cell. The keys start
    /// hidden and the TLS marker starts off.
    /// </summary>
    public void CreateSecurityIcons(Tilemap _map) {
        connectionSecurityStart = CreateSecurityIcons(StartObject.tile.connectionSecurityPrefab,
                                                      GetChangeablePathStart(),
                                                      GetChangeablePath().First(),
                                                      _map);

        connectionSecurityTarget = CreateSecurityIcons(TargetObject.tile.connectionSecurityPrefab,
                                                       GetChangeablePathEnd(),
                                                       GetChangeablePath().Last(),
                                                       _map);
        
        connectionKeyStart = CreateSecurityKey(StartObject.tile.connectionSecurityKeyPrefab,
                                               GetStartPos(),
                                               _map);
        connectionKeyTarget = CreateSecurityKey(TargetObject.tile.connectionSecurityKeyPrefab,
                                                GetTargetPos(),
                                                _map);
        connectionKeyStart.HideKeyImmediate();
        connectionKeyTarget.HideKeyImmediate();
        ShowTLS(false);
    }
    
    /// <summary>
    /// A module is created only for ends whose tile has a chip prefab, so either field may stay
    /// null; the open and close methods check for that.
    /// </summary>
    public void CreateSecurityModules(Tilemap _map) {
        GameObject moduleStart = StartObject.tile.securityChipPrefab;
        if (moduleStart != null) {
            securityModuleStart = CreateSecurityModule(moduleStart, 
                                                       StartObject.LocalPlace,
                                                       _map);
        }

        GameObject moduleTarget = TargetObject.tile.securityChipPrefab;
        if (moduleTarget != null) {
            securityModuleTarget = CreateSecurityModule(moduleTarget,
                                                        TargetObject.LocalPlace,
                                                        _map);
        }
    }
    
    public void OpenSecurityModule() {
        if (securityModuleStart != null) {
            securityModuleStart.OpenModule(GetStartPosWorld());
        }

        if (securityModuleTarget != null) {
            securityModuleTarget.OpenModule(GetTargetPosWorld());
        }
    }
    
    public void CloseSecurityModules() {
        if (securityModuleStart != null) {
            securityModuleStart.CloseModule();
        }

        if (securityModuleTarget != null) {
            securityModuleTarget.CloseModule();
        }
    }
    
    /// <summary>
    /// The null checks cover icon prefabs without the icon component, for which CreateSecurityIcons
    /// returns null.
    /// </summary>
    public void ShowTLS(bool _show) {
        if (connectionSecurityStart != null) {
            connectionSecurityStart.ShowTLS(_show);
        }
        if (connectionSecurityTarget != null) {
            connectionSecurityTarget.ShowTLS(_show);
        }
    }

    /// <summary>
    /// default(Color) is transparent black, so passing that colour explicitly also falls back to
    /// connectionColor.
    /// </summary>
    public void ShowKeyStart(Tilemap _map, Color _color = default(Color)) {
        if (_color == default(Color)) {
            _color = connectionColor;
        }
        connectionKeyStart.ShowKey(_map.CellToWorld(StartObject.LocalPlace), _color);
    }
    
    public void ShowKeyTarget(Tilemap _map, Color _color = default(Color)) {
        if (_color == default(Color)) {
            _color = connectionColor;
        }
        connectionKeyTarget.ShowKey(_map.CellToWorld(TargetObject.LocalPlace), _color);
    }
    
    public void SecureConnection() {
        isEncrypted = true;
    }

    /// <summary>
    /// Locking shows the TLS marker only for TLS connections; unlocking always hides it.
    /// </summary>
    public void LockConnection(bool _lockConnection) {
        if (_lockConnection) {
            if (connectionSecurityStart != null) {
                connectionSecurityStart.LockConnection();
            }
            if (connectionSecurityTarget != null) {
                connectionSecurityTarget.LockConnection();
            }
            ShowTLS(isTLS);
        } else {
            if (connectionSecurityStart != null) {
                connectionSecurityStart.UnlockConnection();
            }
            if (connectionSecurityTarget != null) {
                connectionSecurityTarget.UnlockConnection();
            }
            ShowTLS(false);
        }
    }
    
    /// <summary>
    /// Requires both keys to exist; HideKey plays the disappear animation instead of deactivating
    /// the key object.
    /// </summary>
    public void HideKeys() {
        connectionKeyStart.HideKey();
        connectionKeyTarget.HideKey();
    }
    /// <summary>
    /// Passing false returns the start key to its waiting animation; _playBackwards selects the
    /// unlock animation.
    /// </summary>
    public void PlayStartKeyAnimation(bool _play, bool _playBackwards = false) {
        if (_play) {
            connectionKeyStart.PlayKeyAnimation(_playBackwards);
        } else {
            connectionKeyStart.StopKeyAnimation();
        }
    }
    
    public void PlayTargetKeyAnimation(bool _play, bool _playBackwards = false) {
        if (_play) {
            connectionKeyTarget.PlayKeyAnimation(_playBackwards);
        } else {
            connectionKeyTarget.StopKeyAnimation();
        }
    }

    /// <summary>
    /// The icon is instantiated at _position1's world point, and Init gets both cells so it can
    /// place and turn the lock.
    /// </summary>
    private C2030_ConnectionSecurityIcons CreateSecurityIcons(GameObject _iconPrefab, Vector3Int _position1, Vector3Int _position2, Tilemap _map) {
        GameObject icon = UnityEngine.Object.Instantiate(_iconPrefab, _map.CellToWorld(_position1), Quaternion.identity);
        icon.SetActive(true);

        C2030_ConnectionSecurityIcons iconObject = icon.GetComponent<C2030_ConnectionSecurityIcons>();
        // If the prefab lacks the component, the instance is destroyed and no icon is made.
        if (iconObject == null) {
            UnityEngine.Object.Destroy(icon);
            return null;
        }
        
        iconObject.Init(_position1, _position2, _map);
        return iconObject;
    }
    
    /// <summary>
    /// Returns null when the prefab lacks the key component, after destroying the created instance.
    /// </summary>
    private C2050_ConnectionSecurityKey CreateSecurityKey(GameObject _iconPrefab, Vector3Int _position, Tilemap _map) {
        GameObject icon = UnityEngine.Object.Instantiate(_iconPrefab, _map.CellToWorld(_position), Quaternion.identity);
        icon.SetActive(true);

        C2050_ConnectionSecurityKey iconObject = icon.GetComponent<C2050_ConnectionSecurityKey>();
        if (iconObject == null) {
            UnityEngine.Object.Destroy(icon);
        }
        
        return iconObject;
    }

    /// <summary>
    /// Placed at the world centre of the changeable path and kept in wirelessIcon, so
    /// RemoveConnection can destroy it.
    /// </summary>
    public void CreateWirelessIcons(GameObject _iconPrefab) {
        Vector3 position = GetPathCenter();
        GameObject icon = UnityEngine.Object.Instantiate(_iconPrefab, position, Quaternion.identity);
        icon.SetActive(true);
        wirelessIcon = icon;
    }
    
    private C2040_SecurityModule CreateSecurityModule(GameObject _modulePrefab, Vector3Int _position, Tilemap _map) {
        GameObject chipModule = UnityEngine.Object.Instantiate(_modulePrefab, _map.CellToWorld(_position), Quaternion.identity);
        chipModule.SetActive(true);

        C2040_SecurityModule moduleObject = chipModule.GetComponent<C2040_SecurityModule>();
        if (moduleObject == null) {
            UnityEngine.Object.Destroy(chipModule);
        }

        return moduleObject;
    }
    
    /// <summary>
    /// Destroys the lock icons, the wireless icon and every package object still referenced by
    /// ActivePackages.
    /// </summary>
    public void RemoveConnection() {
        if (connectionSecurityStart != null) {
            UnityEngine.Object.Destroy(connectionSecurityStart.gameObject);
        }
        if (connectionSecurityTarget != null) {
            UnityEngine.Object.Destroy(connectionSecurityTarget.gameObject);
        }
        if (wirelessIcon != null) {
            UnityEngine.Object.Destroy(wirelessIcon);
        }
        foreach (var package in ActivePackages) {
            if (package != null) {
                UnityEngine.Object.Destroy(package);
            }
        }
    }
    
    /// <summary>
    /// Without an explicit start object, the line animates from the end with the higher
    /// animationPriority, and ties go to the start. For example, priority 1 at the start and 3 at
    /// the target makes it begin at the target. The lock is applied after the event is raised,
    /// independent of the callback.
    /// </summary>
    public void Open(Action<C2010_Connection> _AnimationDoneCallback, T2020_ObjectTileInstance _startObject = null, bool _lockConnection = false) {
        Vector3Int startCell;
        if (_startObject == null) {
            if (StartObject.tile.animationPriority < TargetObject.tile.animationPriority) {
                startCell = GetTargetPos();
            }
            else {
                startCell = GetStartPos();
            }
        }
        else {
            startCell = _startObject.LocalPlace;
        }

        E1010_Events.AnimateConnectionLine.Invoke(this, _AnimationDoneCallback, startCell);

        if(_lockConnection) {
            LockConnection(true);
        }
    }

    /// <summary>
    /// A connection kept open only runs the callback, with no animation and no unlocking.
    /// </summary>
    public void Close(bool _unlockConnection = false, Action<C2010_Connection> _animationDoneCallback = null) {
        if (keepConnectionOpen) {
            if (_animationDoneCallback != null) {
                _animationDoneCallback.Invoke(this);
            }

            return;
        }
        
        E1010_Events.AnimateRemoveConnectionLine.Invoke(this, _animationDoneCallback);
        
        if(_unlockConnection) {
            LockConnection(false);
        }
    }

    /// <summary>
    /// Checks if another object pair is equal to the pair of this connection. Order in startParameter is not important.
    /// </summary>
    /// <param name="_otherStartObject">Guid of first object.</param>
    /// <param name="_otherTargetObject">Guid of second object.</param>
    /// <returns>True, if both objects define this connection.</returns>
    public bool IsConnectionOfTiles(Guid _otherStartObject, Guid _otherTargetObject) {
        // Empty GUIDs never match, even if an end object's guid is itself empty.
        if (_otherStartObject == Guid.Empty || _otherTargetObject == Guid.Empty) {
            return false;
        }
        return (StartObject.guid == _otherStartObject && TargetObject.guid == _otherTargetObject) || 
               (StartObject.guid == _otherTargetObject && TargetObject.guid == _otherStartObject);
    }
    
    /// <summary>
    /// Checks if another object pair is equal to the pair of this connection. Order in startParameter is not important.
    /// </summary>
    /// <param name="_otherStartObjectName">Name of first object.</param>
    /// <param name="_otherTargetObjectName">Name of second object.</param>
    /// <returns>True, if both objects define this connection.</returns>
    public bool IsConnectionOfTiles(string _otherStartObjectName, string _otherTargetObjectName) {
        if (String.IsNullOrEmpty(_otherStartObjectName) || String.IsNullOrEmpty(_otherTargetObjectName)) {
            return false;
        }
        return (StartObject.tile.name == _otherStartObjectName && TargetObject.tile.name == _otherTargetObjectName) || 
               (StartObject.tile.name == _otherTargetObjectName && TargetObject.tile.name == _otherStartObjectName);
    }

    /// <summary>
    /// Compares the cell positions of both ends in either order.
    /// </summary>
    public bool IsConnectionOfPositions(Vector3Int _otherStartPlace, Vector3Int _otherTargetPlace) {
        return (StartObject.LocalPlace == _otherStartPlace && TargetObject.LocalPlace == _otherTargetPlace) || 
               (StartObject.LocalPlace == _otherTargetPlace && TargetObject.LocalPlace == _otherStartPlace);
    }
    
    /// <summary>
    /// Checks if another object pair is equal to the pair of this connection. Order in startParameter is not important.
    /// </summary>
    /// <param name="_otherStartObject">Type of first object.</param>
    /// <param name="_otherTargetObject">Type of second object.</param>
    /// <returns>True, if the types are correct and both objects of the types define this connection.</returns>
    public bool IsConnectionOfTypes(Type _otherStartObject, Type _otherTargetObject) {
        return (IsSameOrSubclassOf(StartObject.tile.GetType(), _otherStartObject) && IsSameOrSubclassOf(TargetObject.tile.GetType(), _otherTargetObject)) 
               || (IsSameOrSubclassOf(TargetObject.tile.GetType(), _otherStartObject) && IsSameOrSubclassOf(StartObject.tile.GetType(), _otherTargetObject));
    }
    
    /// <summary>
    /// Returns the reference of the object instance with the given type that is part of the connection.
    /// </summary>
    /// <typeparam name="T">Type of the required object instance.</typeparam>
    /// <returns>Referenced instance, if an instance with the given type exists.</returns>
    public T GetEndpoint<T>() where T : T2020_ObjectTileInstance {
        // The start end is checked first, so when both ends fit T the start object is returned;
        // null is returned when neither fits.
        if (IsSameOrSubclassOf(StartObject.GetType(), typeof(T))) {
            return (T) StartObject;
        }
        if (IsSameOrSubclassOf(TargetObject.GetType(), typeof(T))) {
            return (T) TargetObject;
        }

        return default(T);
    }
    
    /// <summary>
    /// Checks if potentialDescendant is the exact same class, or a child class of potentialBase. Reflection approach.
    /// </summary>
    /// <param name="potentialDescendant">Type, that might be the same class or a child class potentialBase.</param>
    /// <param name="potentialBase">The base class.</param>
    /// <returns>True, if potentialDescendant is the same as potentialBase, or inherits from potentialBase.</returns>
    public bool IsSameOrSubclassOf(Type potentialDescendant, Type potentialBase) {
        // Type.IsSubclassOf does not consider interfaces, so an interface base matches only
        // itself.
        return potentialDescendant.IsSubclassOf(potentialBase) || potentialDescendant == potentialBase;
    }

    public ConnectionType GetConnectionType() {
        return C1010_ConnectionManager.instance.GetConnectionType(StartObject.tile, TargetObject.tile);
    }
    
    /// <summary>
    /// Only one end is marked: the start if it is an SMGW instance, otherwise the target.
    /// </summary>
    public void ConfigurateSMGW() {
        T2022_SMGWTileInstance smgw = StartObject as T2022_SMGWTileInstance;
        if (smgw != null) {
            smgw.isConfigurated = true;
            return;
        }

        smgw = TargetObject as T2022_SMGWTileInstance;
        if (smgw != null) {
            smgw.isConfigurated = true;
        }
    }
    
    

    /// <summary>
    /// Checks the complete path, extension tiles included.
    /// </summary>
    public bool HasPosition(Vector3Int _position) {
        return PathObj.CompletePath.Contains(_position);
    }
}
}
