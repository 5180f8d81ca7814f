// Map play: what the main scene holds for connections, encryption, configuration, data packages, the
// game clock and meter counting (blank placeholder art), and a status board that shows their state.
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using Syvadex.Events;
using Syvadex.i18n;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class ExampleScenes
    {
        /// <summary>
        /// Builds the map-play objects in the main scene and wires them to one another. The
        /// connection manager's model is handed to both the package dispatcher and the encryption,
        /// so all three work on the same connection data. The trigger pop-up created here is the
        /// one passed to the encryption further down.
        /// </summary>
        static partial void MapPlay(TileSet _tiles, GameObject _canvas)
        {
            C1010_ConnectionManager manager = connections;
            // The cast to Material picks the Material(Material) constructor, because a bare null
            // would match more than one Material constructor.
            manager.lineDrawer.lineMaterial = new Material((Material)null) { name = "mat_ConnectionLine" };
            // The security prefabs are built only while the SMGW tile has none. A second run with
            // the same TileSet keeps the prefabs it already holds.
            if (_tiles.SMGW.connectionSecurityPrefab == null) SecurityPrefabs(_tiles);

            GameObject go = Obj("DataPackages");
            go.AddComponent<C3030_DataPackageAnimationManager>();
            var dispatcher = go.AddComponent<C3010_DataPackageDispatcher>();
            // The same model instance as the connection manager's, so the dispatcher sees the
            // connections the manager keeps.
            dispatcher.model = manager.model;
            // The sender sits on the same object as the dispatcher and the animation manager.
            dispatcher.sender = go.AddComponent<C3050_DataPackageSender>();
            dispatcher.dataPaketPrefab = Package("DataPackage");

            // Map pop-ups (tutorial boxes shown by P5010, each hiding on its own after a while).
            var errors = Obj("ErrorPopUps").AddComponent<ER1010_ErrorPopUpManager>();
            // All three error pop-ups are of type Error, and their texts come from the "mapPlay"
            // section under the given line keys.
            errors.NoConfigPopUp = MapPlayPopUp("notConfigured", P5010_PopUpType.Error);
            errors.WrongNetworkPopUp = MapPlayPopUp("wrongNetwork", P5010_PopUpType.Error);
            errors.WrongConnectionPopUp = MapPlayPopUp("wrongConnection", P5010_PopUpType.Error);

            // The pop-up whose hiding starts the one-way pairing of the first dialog connection.
            var trigger = Obj("EncryptionTutorial").AddComponent<TUT1021_TutorialConnectionPopUp>();
            trigger.TutorialMapPopUp = MapPlayPopUp("encryptionIntro", P5010_PopUpType.Info);
            // Only connections of this network type count for the trigger.
            trigger.popUpConnectionType = ConnectionType.LMN;
            trigger.showOnConnectionPosition = true;

            var encryption = Obj("ConnectionEncryption").AddComponent<C4010_ConnectionEncryption>();
            encryption.model = manager.model;
            encryption.tileSetter = manager.tileSetter;
            // The encryption keeps the trigger pop-up built above.
            encryption.EncryptionTriggerWindow = trigger;
            // Each dialog prefab has one button, whose object name and label are the second and
            // third arguments.
            encryption.startPairingDialogPrefab = Dialog("StartPairingDialog", "btn_StartPairing", "Start pairing");
            encryption.startEncryptDialogPrefab = Dialog("StartEncryptDialog", "btn_StartEncrypt", "Encrypt");
            encryption.donePairingDialogPrefab = Dialog("DonePairingDialog", "btn_DonePairing", "Pairing done");
            encryption.dataPaketPrefab = Package("KeyPackage");
            // The six TLS pop-ups are all of type Description and differ only in their text key.
            encryption.startTLSPopUp = MapPlayPopUp("tlsStart", P5010_PopUpType.Description);
            encryption.sendHelloPopUp = MapPlayPopUp("tlsSendHello", P5010_PopUpType.Description);
            encryption.receivedHelloPopUp = MapPlayPopUp("tlsReceivedHello", P5010_PopUpType.Description);
            encryption.checkCertPopUp = MapPlayPopUp("tlsCheckCertificate", P5010_PopUpType.Description);
            encryption.generateMasterPopUp = MapPlayPopUp("tlsGenerateMasterKey", P5010_PopUpType.Description);
            encryption.TLSCompletePopUp = MapPlayPopUp("tlsComplete", P5010_PopUpType.Description);
            // Each package prefab gets its own blank sprite, named after the package (see
            // Package).
            encryption.helloPaketPrefab = Package("HelloPackage");
            encryption.certPaketPrefab = Package("CertificatePackage");
            encryption.keySharePaketPrefab = Package("KeySharePackage");
            encryption.donePaketPrefab = Package("DonePackage");
            encryption.configPaketPrefab = Package("ConfigPackage");

            Obj("MeterCounting").AddComponent<ME1010_CountMeterUp>();
            // The garage of the charger's control box: its door opens when stage 4, which brings in the control boxes, starts.
            var garage = UiObj("Garage", _canvas).AddComponent<C4070_ControlObjectsAppear>();
            // Two text objects stand for the two door states: "closed" starts visible and "open"
            // starts hidden.
            garage.GarageDoor = Text("GarageDoor", garage.gameObject, "garage door: closed").gameObject;
            garage.GarageDoorOpen = Text("GarageDoorOpen", garage.gameObject, "garage door: open").gameObject;
            garage.GarageDoorOpen.SetActive(false);
            // The list holds a single stage, 4.
            garage.stagesToAppearIn = new List<int> { 4 };
            // The scaler is read from the canvas, so it is null if the canvas carries no
            // CanvasScaler.
            Obj("ScreenSpaceTranslator").AddComponent<M2030_TilemapScreenSpaceTranslator>().scaler = _canvas.GetComponent<CanvasScaler>();

            // The board's four text lines are added in a fixed order: clock, connections, meters,
            // data. LateUpdate writes to lines[0] to lines[3] by position, so this order and count
            // must match it.
            var board = UiObj("MapPlayBoard", _canvas).AddComponent<MapPlayBoard>();
            foreach (string line in new[] { "txt_Clock", "txt_Connections", "txt_Meters", "txt_Data" })
                board.lines.Add(UiObj(line, board.gameObject).AddComponent<TextMeshProUGUI>());
        }

        #region Map play prefabs

        // Lock icon, key and chip of the connection security, shared by all object tiles (the SMGW holds the chip).
        private static void SecurityPrefabs(TileSet _t)
        {
            GameObject lockIcon = EngineHost.MakePrefab("SecurityLock");
            var icons = lockIcon.AddComponent<C2030_ConnectionSecurityIcons>();
            icons.anim_lockAnimator = lockIcon.AddComponent<Animator>();
            icons.ctn_lockContainer = Obj("ctn_lockContainer", lockIcon);
            icons.ctn_lockBackground = Obj("ctn_lockBackground", icons.ctn_lockContainer);
            icons.ctn_TLSIcon = Obj("ctn_TLSIcon", icons.ctn_lockContainer);
            icons.img_lockRenderer = icons.ctn_lockContainer.AddComponent<SpriteRenderer>();
            icons.img_lockLocked = BlankSprite("img_lockLocked");

            GameObject key = EngineHost.MakePrefab("SecurityKey");
            var keyIcon = key.AddComponent<C2050_ConnectionSecurityKey>();
            keyIcon.anim_keyAnimator = key.AddComponent<Animator>();
            keyIcon.ctn_KeyContainer = Obj("ctn_KeyContainer", key);
            keyIcon.img_KeyRenderer = keyIcon.ctn_KeyContainer.AddComponent<SpriteRenderer>();

            GameObject chip = EngineHost.MakePrefab("SecurityChip");
            var module = chip.AddComponent<C2040_SecurityModule>();
            module.anim_chipAnimator = chip.AddComponent<Animator>();
            module.ctn_ChipContainer = Obj("ctn_ChipContainer", chip);
            module.ctn_ChipContainer.SetActive(false);

            foreach (T1020_ObjectTile tile in typeof(TileSet).GetFields().Select(f => f.GetValue(_t)).OfType<T1020_ObjectTile>())
            {
                tile.connectionSecurityPrefab = lockIcon;
                tile.connectionSecurityKeyPrefab = key;
            }
            _t.SMGW.securityChipPrefab = chip;
        }

        // A package: sprite, tint and an animator for its disappear animation.
        private static GameObject Package(string _name)
        {
            GameObject package = EngineHost.MakePrefab(_name);
            package.AddComponent<Animator>();
            var color = package.AddComponent<C3030_DataPackageColor>();
            color.img_iconRenderer = package.AddComponent<SpriteRenderer>();
            color.img_iconRenderer.sprite = BlankSprite(_name);
            return package;
        }

        private static GameObject Dialog(string _name, string _button, string _label)
        {
            GameObject dialog = EngineHost.MakePrefab(_name);
            dialog.AddComponent<RectTransform>();
            var oneButton = dialog.AddComponent<UI1000_ConnectionOneButtonDialog>();
            oneButton.img_tint = dialog.AddComponent<Image>();
            oneButton.button = MakeButton(_button, dialog, _label);
            return dialog;
        }

        private static P5021_TutorialMapPopUp MapPlayPopUp(string _line, P5010_PopUpType _type) => new P5021_TutorialMapPopUp
        {
            i18n_text = new SyvadexI18nReference { section = "mapPlay", line = _line },
            i18n_label = new SyvadexI18nReference(),
            popUpType = _type,
        };

        #endregion
    }

    // Shows the clock, the connections, the meters and the data that reached the SMGW and EMT; logs what map play does.
    public class MapPlayBoard : MonoBehaviour
    {
        /// <summary>
        /// Filled by MapPlay. LateUpdate needs at least four entries, indexed in the order clock,
        /// connections, meters, data.
        /// </summary>
        public List<TextMeshProUGUI> lines = new List<TextMeshProUGUI>();
        /// <summary>
        /// The number of each time event seen since the last enable, keyed "minute", "quarter",
        /// "hour", "day", "month" and "year".
        /// </summary>
        public readonly Dictionary<string, int> ticks = new Dictionary<string, int>();
        /// <summary>
        /// One undo action per Listen call, so OnDisable removes exactly the handlers this board
        /// added.
        /// </summary>
        private readonly List<Action> unregister = new List<Action>();

        /// <summary>
        /// Resets every counter to zero and registers the handlers. OnDisable clears them first, so
        /// an enable–disable–enable cycle does not register anything twice.
        /// </summary>
        private void OnEnable()
        {
            foreach (string tick in new[] { "minute", "quarter", "hour", "day", "month", "year" }) ticks[tick] = 0;
            // NewMinute carries two arguments, so the two-parameter Listen overload is used. The
            // arguments are ignored.
            Listen(E1010_Events.NewMinute, (t, _) => ticks["minute"]++);
            Listen(E1010_Events.NewQuarterHour, t => ticks["quarter"]++);
            Listen(E1010_Events.NewDateHour, t => ticks["hour"]++);
            // The post-increment returns the old value, so the log shows the new count. With
            // ticks["day"] at 0, the log reads "day 1 at …" and the counter becomes 1.
            Listen(E1010_Events.NewDay, t => Log("day", ticks["day"]++ + 1 + " at " + t));
            Listen(E1010_Events.NewMonth, t => Log("month", ticks["month"]++ + 1 + " at " + t));
            Listen(E1010_Events.NewYear, t => Log("year", ticks["year"]++ + 1 + " at " + t));
            // Logs the pause event's argument as text.
            Listen(E1010_Events.PauseTimeSystem, p => Log("clock paused", p.ToString()));
            // Registers one handler for each pair of connection event and label. Each foreach
            // iteration has its own variable, so every handler keeps its own label.
            foreach (var e in new (SyvadexEvent<C2010_Connection> e, string what)[] { (E1010_Events.OnNewConnection, "new connection"),
                         (E1010_Events.OnConnectionCreated, "connection created"), (E1010_Events.OnConnectionRemoved, "connection removed"),
                         (E1010_Events.OnWrongConnectionError, "wrong connection error"), (E1010_Events.OnWrongNetworkError, "wrong network error"),
                         (E1010_Events.OnNotConfiguredError, "not configured error"), (E1010_Events.ShowEMTConfiguration, "show EMT configuration"),
                         (E1010_Events.SendEMTConfiguration, "send EMT configuration"), (E1010_Events.ShowGWAConfiguration, "show GWA configuration"),
                         (E1010_Events.SendGWAConfiguration, "send GWA configuration") })
                Listen(e.e, c => Log(e.what, Describe(c)));
            // Both configuration-done events carry an object whose tile name is logged.
            Listen(E1010_Events.SendEMTConfigurationDone, o => Log("EMT configuration done", o.tile.name));
            Listen(E1010_Events.SendGWAConfigurationDone, o => Log("GWA configuration done", o.tile.name));
            Listen(E1010_Events.OnSMGWConfigurated, () => Log("SMGW configured", ""));
            Listen(E1010_Events.OnStartEncryption, () => Log("encryption started", ""));
            // Of the channel event's two arguments, only the first is logged, as a cell.
            Listen(E1010_Events.OnNewCommunicationChannel, (p, _) => Log("communication channel", Cell(p)));
            Listen(E1010_Events.OnNewSuccessfulAuthentication, p => Log("authenticated", Cell(p)));
            Listen(E1010_Events.OnNewSecurityChip, p => Log("security chip", Cell(p)));
            Listen(E1010_Events.OnNewEncryptedConnection, p => Log("encrypted connection", "target " + Cell(p)));
            // Logs only the newest entry, the last one in the log array or list.
            Listen(E1010_Events.OnNewSMGWLogData, s => Log("SMGW got reading", Reading(s.GetShortLog().Last())));
            Listen(E1010_Events.OnNewEMTData, m => Log("EMT got log data", Reading(m.GetRegularLogData().Last())));
        }

        /// <summary>
        /// Runs every stored undo action, then empties the list so the next OnEnable starts fresh.
        /// </summary>
        private void OnDisable()
        {
            foreach (Action off in unregister) off();
            unregister.Clear();
        }

        /// <summary>
        /// Runs after every Update, so each frame the board shows the state after that frame's
        /// changes.
        /// </summary>
        private void LateUpdate()
        {
            // Nothing is drawn until both singletons exist.
            if (M1010_ObjectTileInstances.instance == null || C1010_ConnectionManager.instance == null) return;
            // The LineRenderer count is an int? through ?., and a null compared with > 0 is false.
            // An active object without a LineRenderer, or with no points, is therefore not
            // counted.
            int drawn = EngineHost.AllGameObjects().Count(g => g.activeInHierarchy && g.GetComponent<LineRenderer>()?.positionCount > 0);
            // Shows the unified date-time to the minute and the hour of TS1020's date, then each
            // counter as a name followed by its value.
            lines[0].text = $"clock {TS1020_TimeSystemModel.GetUnifiedDateTime():yyyy-MM-dd HH:mm} (hour {TS1020_TimeSystemModel.date:HH}) ticks "
                            + string.Join(" ", ticks.Select(t => t.Key + " " + t.Value));
            // One row per connection: its ends, the flags, the start lock's state, the start and
            // target key states, and the number of active packages.
            lines[1].text = $"lines drawn {drawn}" + string.Concat(C1010_ConnectionManager.instance.GetConnections().Select(c => "\n  " + Describe(c)
                + $" correct {c.IsCorrectAndReady()} encrypted {c.isEncrypted} immutable {c.isImmutable} lock {Lock(c.connectionSecurityStart)}"
                + $" keys {Key(c.connectionKeyStart)}/{Key(c.connectionKeyTarget)} packages {c.ActivePackages.Count}"));
            // One row per meter. Readings have four decimals and usage five. "day" is the
            // main-tariff value and "night" the side-tariff value.
            lines[2].text = string.Join("\n", M1010_ObjectTileInstances.instance.GetMeterTileInstances().Select(m =>
                $"{m.tile.name} {Cell(m.LocalPlace)} reading {m.currentMinuteMeterReading.TotalMeterReading:0.0000} (day {m.currentMinuteMeterReading.MainTarifMeterReading:0.0000}"
                + $" night {m.currentMinuteMeterReading.SideTarifMeterReading:0.0000}) usage {m.currentMinuteMeterUsage.TotalMeterReading:0.00000}"
                + $" (day {m.currentMinuteMeterUsage.MainTarifMeterReading:0.00000} night {m.currentMinuteMeterUsage.SideTarifMeterReading:0.00000})"));
            var smgw = M1010_ObjectTileInstances.instance.GetObjectInstances(ExampleScenes.Tiles.SMGW).OfType<T2022_SMGWTileInstance>().FirstOrDefault();
            var emt = M1010_ObjectTileInstances.instance.GetObjectInstances(ExampleScenes.Tiles.EMT).OfType<T20231_EMTStage1to5TileInstance>().FirstOrDefault();
            // Control boxes of both the PV and the charger kind, in that order.
            var boxes = M1010_ObjectTileInstances.instance.GetObjectInstances(ExampleScenes.Tiles.ControlBoxPV)
                .Concat(M1010_ObjectTileInstances.instance.GetObjectInstances(ExampleScenes.Tiles.ControlBoxCharger)).OfType<T2026_ControlBoxInstance>();
            // Null when no ME1030 exists, in which case the speed shows as empty.
            Animator charger = FindObjectOfType<ME1030_AnimCharger>()?.anim_Charger;
            lines[3].text = $"SMGW configured {smgw?.isConfigurated} log {smgw?.GetShortLog().Length} | EMT contract {emt?.HasSendContract} log {emt?.GetRegularLogData().Count}"
                + string.Concat(boxes.Select(b => $" | {b.tile.name} PV on {b.PVIsOn} charger {b.charger}")) + $" | charger animation speed {charger?.GetFloat("ChargingSpeed"):0.00}";
        }

        /// <summary>
        /// Returns "none" for null. Otherwise it shows start and target as tile name plus cell, for
        /// example "A(1,1)-B(4,3)".
        /// </summary>
        private static string Describe(C2010_Connection _c) => _c == null ? "none" : $"{_c.StartObject.tile.name}{Cell(_c.GetStartPos())}-{_c.TargetObject.tile.name}{Cell(_c.GetTargetPos())}";
        private static string Cell(Vector3Int _cell) => $"({_cell.x},{_cell.y})";
        /// <summary>
        /// Converts a world position to its cell on the position tilemap before formatting it.
        /// </summary>
        private static string Cell(Vector3 _world) => Cell(M2010_TilemapKeeper.GetPositionTilemap().WorldToCell(_world));
        private static string Reading(C3064_MeterReadingData _d) => $"{_d.meterTileInstance.tile.name} {_d.meterReading.TotalMeterReading:0.0000} at {_d.creationTime:HH:mm}";
        /// <summary>
        /// Returns "-" without icons. Otherwise it returns the lock animator's state name, or
        /// "open" when that name is null.
        /// </summary>
        private static string Lock(C2030_ConnectionSecurityIcons _icons) => _icons == null ? "-" : _icons.anim_lockAnimator.currentStateName ?? "open";
        /// <summary>
        /// Returns "-" without a key and "hidden" while the key container is inactive. Otherwise it
        /// returns the animator's state name, or "shown" when that name is null.
        /// </summary>
        private static string Key(C2050_ConnectionSecurityKey _key) => _key == null ? "-" : _key.ctn_KeyContainer.activeSelf ? _key.anim_keyAnimator.currentStateName ?? "shown" : "hidden";
        private static void Log(string _what, string _detail) => Debug.Log($"[map] {_what} {_detail}");

        /// <summary>
        /// Stores the same delegate instance for Unregister, so the handler that was registered is
        /// the one removed. The two overloads below do the same for one- and two-argument events.
        /// </summary>
        private void Listen(SyvadexEvent _e, Action _a) { _e.Register(_a); unregister.Add(() => _e.Unregister(_a)); }
        private void Listen<T>(SyvadexEvent<T> _e, Action<T> _a) { _e.Register(_a); unregister.Add(() => _e.Unregister(_a)); }
        private void Listen<T1, T2>(SyvadexEvent<T1, T2> _e, Action<T1, T2> _a) { _e.Register(_a); unregister.Add(() => _e.Unregister(_a)); }
    }
}
