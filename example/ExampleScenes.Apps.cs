// The apps (GWA, EMT, end user, EMT stage 6) and stage 6: each app's window with the screens, buttons,
// toggles, texts, charts and list rows its views' fields name, and the stage-6 story objects.
using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using BRIRENIX.UI_UserInterface.UI4000_Visualizers;
using ChartAndGraph;
using CP.ProChart;
using Doozy.Engine.Settings;
using Doozy.Engine.UI;
using Syvadex.i18n;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace Example
{
    public static partial class ExampleScenes
    {
        /// <summary>
        /// Supplies the body of the partial method Apps by handing the tile set, the UI canvas and
        /// the stage roots to AppsScene.Build. Index 5 of the roots is the sixth root, which Build
        /// passes to Stage6.
        /// </summary>
        static partial void Apps(TileSet _tiles, GameObject _canvas, List<GameObject> _stageRoots) => AppsScene.Build(_tiles, _canvas, _stageRoots);

        // Nested, so its helpers keep clear of the other areas' names.
        private static class AppsScene
        {
            #region Apps

            /// <summary>
            /// The order matters. The meter names are set before Stage6 runs because SMGWInfo
            /// copies each tile's i18n_NameID into the pop-up entries at build time. If a name were
            /// set only after that, those entries would keep null. The stage-root list must hold at
            /// least six entries, or _stageRoots[5] throws.
            /// </summary>
            public static void Build(TileSet _tiles, GameObject _canvas, List<GameObject> _stageRoots)
            {
                // Meter names as the rows and system view read them (tile.i18n_NameID), unless set before.
                foreach (T1021_MeterTile meter in new[] { _tiles.Meter, _tiles.GasMeter, _tiles.PVMeter, _tiles.ChargerMeter })
                    if (meter.i18n_NameID == null) meter.i18n_NameID = Identifier("tiles", meter.name);

                // One row prefab is built once and handed to both log lists, the EMT meter log and
                // the end-user logbook, so both lists clone the same template.
                GameObject logRow = LogRowPrefab();
                GwaApp(_canvas);
                EmtApp(_canvas, logRow);
                EndUserApp(_tiles, _canvas, logRow);
                Stage6(_tiles, _stageRoots[5]);
            }

            // The app object stays active (its view hears the open events); its window starts closed.
            private static GameObject AppWindow<T>(string _name, GameObject _parent, out T _view) where T : A_APP1010_AAppView
            {
                // The app object is named NAME + "App" and the window NAME + "Window". For
                // example, "GWA" gives GWAApp holding GWAWindow.
                GameObject app = UiObj(_name + "App", _parent);
                GameObject window = UiObj(_name + "Window", app);
                window.SetActive(false);
                var animation = app.AddComponent<APP1050_AppOpenAnimation>();
                // The animation and the view are given the same window object. The animation works
                // on its RectTransform, while the view holds the GameObject.
                animation.appWindow = window.GetComponent<RectTransform>();
                // The view is added after the animation so it can receive that same animation
                // instance. The constraint to A_APP1010_AAppView is what gives access to
                // appWindow, OpenAnimation and CloseAppView here.
                _view = app.AddComponent<T>();
                _view.appWindow = window;
                _view.OpenAnimation = animation;
                // The close button sits inside the window, so it can only be reached while the
                // window is open. Its name is what the `press` command looks for, for example
                // `press GWACloseButton`.
                Button(_name + "CloseButton", window, "Close", _view.CloseAppView);
                // Returns the window rather than the app object, because every screen is built
                // under the window. The view is handed back through the out parameter.
                return window;
            }

            private static void GwaApp(GameObject _canvas)
            {
                GameObject window = AppWindow("GWA", _canvas, out APP2010_GwaAppView view);
                // The model goes on the app object beside the view, and the same instance is later
                // given to the contract view.
                APP2020_GwaAppModel model = view.model = view.gameObject.AddComponent<APP2020_GwaAppModel>();
                view.sleepView = View("GWASleepView", window, "GWA: sleeping");
                view.startWakeUpView = View("GWAWakeUpView", window, "GWA: wake up the SMGW");
                view.waitForTLSView = View("GWAWaitForTLSView", window, "GWA: waiting for TLS");
                view.startTAF7View = View("GWATAF7View", window, "GWA: TAF7");
                view.sendWakeUpView = View("GWASendWakeUpView", window, "GWA: sending wake-up");
                view.sendTAF7View = View("GWASendTAF7View", window, "GWA: sending TAF7");
                // Wake-up and TAF7: from the sleep screen through the send screens back to sleep.
                Button("GWAWakeUpButton", view.sleepView, "Wake up the SMGW", view.ShowStartWakeUpView);
                // Each button sits on the screen before the one it opens, giving the path sleep →
                // start wake-up → send wake-up → wait for TLS → start TAF7 → send TAF7 → close
                // connection.
                Button("GWASendWakeUpButton", view.startWakeUpView, "Send wake-up", view.SendWakeUp);
                Button("GWAWaitForTLSButton", view.sendWakeUpView, "Wait for TLS", view.ShowWaitForTLS);
                Button("GWATAF7Button", view.waitForTLSView, "TAF7", view.ShowStartTAF7View);
                Button("GWASendTAF7Button", view.startTAF7View, "Send TAF7", view.SendTAF7);
                Button("GWACloseConnectionButton", view.sendTAF7View, "Close connection", view.CloseConnection);
                // Only the setup screen gets a button here. The reconnect, sending and done
                // screens carry no buttons of their own.
                view.setupConfigView = View("GWAConfigView", window, "GWA: SMGW configuration");
                Button("GWASendButton", view.setupConfigView, "Send configuration", view.SendConfig);
                view.reconnectConfigView = View("GWAReconnectView", window, "GWA: no link to the SMGW, reconnect it");
                view.sendingConfigView = View("GWASendingView", window, "GWA: sending the configuration");
                view.DoneSendSettingsView = View("GWADoneView", window, "GWA: configuration sent");

                // The gateway's contract, shown while the window is open.
                var contract = UiObj("GWAContract", window).AddComponent<APP2110_GWAContractView>();
                contract.model = model;
                contract.isYearlyBilling = Toggle("GWAYearlyToggle", contract.gameObject, "Yearly billing", true, null);
                contract.isDayNightTariff = Toggle("GWADayNightToggle", contract.gameObject, "Day/night tariff", false, null);
                // The chained assignment makes both toggles non-interactive, so they only display
                // the contract: yearly billing on, day/night tariff off.
                contract.isYearlyBilling.interactable = contract.isDayNightTariff.interactable = false;
            }

            private static void EmtApp(GameObject _canvas, GameObject _logRow)
            {
                GameObject window = AppWindow("EMT", _canvas, out APP3010_EmtAppView view);
                GameObject app = view.gameObject;
                APP3040_EMTAppModel model = view.model = app.AddComponent<APP3040_EMTAppModel>();
                // The open/close component shares the view and the model, gets its own
                // APP1040_AppModel, and reuses the animation instance that AppWindow gave the
                // view.
                var openClose = app.AddComponent<APP3020_EmtAppOpenClose>();
                openClose.view = view;
                openClose.model = model;
                openClose.appModel = app.AddComponent<APP1040_AppModel>();
                openClose.OpenAnimation = view.OpenAnimation;

                // Open/close events and the label that names the open EMT.
                window.AddComponent<APP3140_EMTAppOpenCloseEvent>();
                var labelSwap = window.AddComponent<APP3140_SetActiveEMTLabel>();
                // The label is parented to the canvas, not the window, so it stays in the
                // hierarchy while the window is closed. A TextMeshProUGUI is added on the same
                // object for the i18n text.
                labelSwap.i18n_EMTLabel = UiObj("EMTLabel", _canvas).AddComponent<SyvadexI18nText>();
                labelSwap.i18n_EMTLabel.gameObject.AddComponent<TextMeshProUGUI>();
                labelSwap.i18n_EMTLabel.section = "apps";
                labelSwap.i18n_EMTLabel.line = "emtLabel";
                // There are two references to the "apps" section: emtLabel is the default line and
                // emtLabelActive is the alternative line.
                labelSwap.i18nR_defaultEMTLabel = new SyvadexI18nReference { section = "apps", line = "emtLabel" };
                labelSwap.i18nR_aEMTLabel = new SyvadexI18nReference { section = "apps", line = "emtLabelActive" };

                // Control settings reach the control boxes as packages; their state shows on the map side.
                var control = app.AddComponent<C4050_SendControlSettings>();
                control.model = model;
                control.ControlSignalPackage = PackagePrefab("ControlSignalPackage");
                // The PV indicator also hangs on the canvas outside the window. Its on and off
                // texts are stored as GameObjects, not as text components.
                var pvIndicator = UiObj("PVIndicator", _canvas).AddComponent<C4060_PVSettingsIndicator>();
                pvIndicator.pvOn = Text("PVIndicatorOn", pvIndicator.gameObject, "PV plant: on").gameObject;
                pvIndicator.pvOff = Text("PVIndicatorOff", pvIndicator.gameObject, "PV plant: off").gameObject;
                var chargerAnimation = UiObj("ChargerAnimation", _canvas).AddComponent<ME1030_AnimCharger>();
                chargerAnimation.anim_Charger = chargerAnimation.gameObject.AddComponent<Animator>();
                // The charger animation speed range of 0.5 to 2 matches the range given to the
                // control screen's own charger animation further down.
                chargerAnimation.animationMinSpeed = 0.5f;
                chargerAnimation.animationMaxSpeed = 2f;

                GameObject start = view.startView = View("EMTStartView", window, "EMT: menu");
                GameObject config = view.configView = View("EMTConfigView", window, "EMT: contract");
                GameObject controlView = view.controlView = View("EMTControlView", window, "EMT: control settings");
                GameObject log = View("EMTLogView", window, "EMT: meter log");
                GameObject meters = View("EMTMeterSelectionView", window, "EMT: choose a meter");
                GameObject reading = View("EMTReadingView", window, "EMT: on-demand reading");
                GameObject electricity = View("EMTElectricityView", window, "EMT: electricity");
                // The start screen is element 0, so Skip(1) gives a Back button to the other six
                // screens. All six share the name EMTBackButton, and each lambda captures start,
                // so every one leads back to the menu.
                view.views = new[] { start, config, controlView, log, meters, reading, electricity };
                foreach (GameObject screen in view.views.Skip(1))
                    Button("EMTBackButton", screen, "Back", () => view.ChangeView(start));

                // Menu: the buttons enabled by stage and connections, and the way to each screen.
                Button logButton = Button("EMTLogButton", start, "Log", () => view.ChangeView(log));
                // Each activator is placed on its button's own object and given that button.
                logButton.gameObject.AddComponent<APP3131_LogButtonActivator>().btn_Log = logButton;
                // The control button calls OpenControlConnection instead of switching screens
                // directly.
                Button controlButton = Button("EMTControlButton", start, "Control", view.OpenControlConnection);
                controlButton.gameObject.AddComponent<APP3130_ControlButtonActivator>().btn_Control = controlButton;
                // On-demand reading first opens the meter selection. The reading screen itself is
                // reached only through onMeterSelected further down.
                Button readingButton = Button("EMTReadingButton", start, "On-demand reading", () => view.ChangeView(meters));
                Button("EMTElectricityButton", start, "Electricity", () => view.ChangeView(electricity));
                Button("EMTContractButton", start, "Contract", () => view.ChangeView(config));
                // The blink object is a child of the reading button and starts inactive. The
                // component on the start screen receives it as blinkingButtonAnim.
                GameObject blink = UiObj("MeterSelectionBlink", readingButton.gameObject);
                blink.SetActive(false);
                start.AddComponent<APP3090_ShowBlinkingMeterSelectionButton>().blinkingButtonAnim = blink;

                // Contract: sent once, then locked.
                var send = config.AddComponent<APP3110_EmtSendConfig>();
                send.model = model;
                send.isYearlyBilling = Toggle("EMTYearlyToggle", config, "Yearly billing", true, null);
                send.isDayNightTariff = Toggle("EMTDayNightToggle", config, "Day/night tariff", false, null);
                var contract = config.AddComponent<APP3120_ContractView>();
                contract.model = model;
                // The contract view receives the same toggle instances as the sender, so both read
                // and show one pair of switches.
                contract.isYearlyBilling = send.isYearlyBilling;
                contract.isDayNightTariff = send.isDayNightTariff;
                // The contract view stores the send button and the after-send text as GameObjects,
                // hence the .gameObject.
                contract.btn_SendButton = Button("EMTSendConfigButton", config, "Send contract", send.SendConfig).gameObject;
                contract.txt_afterSendInfoText = Text("EMTContractSentText", config, "Contract sent to the gateway").gameObject;

                // Control settings: PV switch and charger stepper.
                var settings = controlView.AddComponent<APP3070_SendControlSettings>();
                settings.model = model;
                // No change listener is attached to the PV toggle here; the settings component
                // holds it as a field.
                settings.pvToggle = Toggle("PVToggle", controlView, "PV on", false, null);
                settings.img_PVActive = Text("PVImageOn", controlView, "PV image: on").gameObject;
                settings.img_PVInActive = Text("PVImageOff", controlView, "PV image: off").gameObject;
                var stepper = settings.chargerStepper = UiObj("ChargerStepper", controlView).AddComponent<SyvadexI18nStepper>();
                // The stepper's number is capped at 4. Its plus and minus buttons get no click
                // handler here (null) and are only handed to the stepper.
                stepper.maxNumber = 4;
                stepper.btn_Increase = Button("ChargerPlusButton", stepper.gameObject, "+", null);
                stepper.btn_Decrease = Button("ChargerMinusButton", stepper.gameObject, "-", null);
                stepper.i18n_Number = I18n("ChargerValueText", stepper.gameObject);
                settings.btn_SendSettings = Button("SendControlButton", controlView, "Send settings", settings.SendControlSettings);
                settings.anim_Charger = UiObj("AppChargerAnimation", controlView).AddComponent<Animator>();
                settings.chargerAnimationMinSpeed = 0.5f;
                settings.chargerAnimationMaxSpeed = 2f;

                // Log list of the readings the EMT received.
                var logModel = ScriptableObject.CreateInstance<ME2020_MeterDataListModel>();
                var logView = log.AddComponent<APP3030_EMTLogView>();
                logView.model = model;
                logView.meterLogModel = logModel;
                LogList(log, "EMTLogList", logModel, _logRow);

                // Meter selection leads to the reading chart.
                var meterButtons = meters.AddComponent<APP3060_EmtAppViewMeterButtons>();
                meterButtons.model = model;
                // Generated meter buttons are parented to the selection screen itself, beside its
                // title and Back button.
                meterButtons.buttonParent = meters.transform;
                meterButtons.meterButtonPrefab = MeterButtonPrefab();
                meterButtons.onMeterSelected.AddListener(() => view.ChangeView(reading));

                // On-demand reading: bar chart with its labels.
                var readingView = reading.AddComponent<APP3040_OnDemandReadingLogView>();
                readingView.model = model;
                // Fields of readingView are passed straight as out arguments, so ChartFrame fills
                // them in place. Only the chart object comes back as a local.
                ChartFrame(reading, "Reading", out readingView.Viewport, out readingView.Content, out readingView.Scrollbar, out GameObject readingChart,
                    out readingView.txt_meterId, out readingView.i18n_meterName, out readingView.i18n_unit);
                // The visualizer, its BarChart and the label manager all live on the chart object.
                // The manager is linked to the visualizer, and ChartLabels adds the label
                // templates.
                var bars = readingChart.AddComponent<UI4011_LogVisualizer>();
                bars.barChart = readingChart.AddComponent<BarChart>();
                bars.dataSet = new ChartData2D();
                bars.BarColor = new Color(0.2f, 0.4f, 1f);
                var barLabels = readingChart.AddComponent<UI4012_LogChartLabelManager>();
                barLabels.LogVisualizer = bars;
                ChartLabels(barLabels, "Reading", readingChart.transform);
                readingView.LogVisualizer = bars;

                // Electricity: line chart with its labels.
                var electricityView = electricity.AddComponent<APP3050_ElectricityView>();
                electricityView.model = model;
                ChartFrame(electricity, "Electricity", out electricityView.Viewport, out electricityView.Content, out electricityView.Scrollbar, out GameObject lineChart,
                    out electricityView.txt_meterId, out electricityView.i18n_meterName, out electricityView.i18n_unit);
                // This mirrors the reading chart, but uses a LineChart and a green line on the
                // electricity screen.
                var line = lineChart.AddComponent<UI4021_ElectricityVisualizer>();
                line.lineChart = lineChart.AddComponent<LineChart>();
                line.dataSet = new ChartData2D();
                line.LineColor = new Color(0.2f, 0.8f, 0.3f);
                var lineLabels = lineChart.AddComponent<UI4022_ElectricityChartLabelManager>();
                lineLabels.ElectricityVisualizer = line;
                ChartLabels(lineLabels, "Electricity", lineChart.transform);
                electricityView.ElectricityVisualizer = line;
            }

            private static void EndUserApp(TileSet _tiles, GameObject _canvas, GameObject _logRow)
            {
                GameObject window = AppWindow("EndUser", _canvas, out APP4010_EndUserAppView view);
                // The end-user model is added beside the view on the app object.
                APP4030_EndUserAppModel model = view.model = view.gameObject.AddComponent<APP4030_EndUserAppModel>();
                view.connectSMGWView = View("EndUserConnectView", window, "End user: connect an SMGW first");
                view.loginView = View("EndUserLoginView", window, "End user: log in");
                Button("EndUserLoginButton", view.loginView, "Log in", view.ShowContentSelection);
                GameObject menu = view.contentSelectionView = View("EndUserMenuView", window, "End user: menu");
                Button("EndUserValueLogButton", menu, "Values", view.ShowValueLogMeterSelectionView);
                Button("EndUserLogBookButton", menu, "Logbook", view.ShowLogBookView);
                Button("EndUserSystemButton", menu, "System", view.ShowSystemView);
                Button("EndUserLiveButton", menu, "Live view", view.ShowLiveviewMeterSelectionView);
                view.valueLogMeterSelectionView = View("EndUserValueLogMeterView", window, "End user: values of which meter?");
                // Both meter-selection buttons pass the level's electricity meter tile, which the
                // lambda captures from _tiles.
                Button("EndUserValueLogMeterButton", view.valueLogMeterSelectionView, "Electricity meter", () => view.OnSelectValueLogMeter(_tiles.Meter));
                view.valueLogView = View("EndUserValueLogView", window, "End user: meter values");
                view.liveviewMeterSelectionView = View("EndUserLiveMeterView", window, "End user: live view of which meter?");
                Button("EndUserLiveMeterButton", view.liveviewMeterSelectionView, "Electricity meter", () => view.OnSelectLiveviewMeter(_tiles.Meter));
                view.liveviewView = View("EndUserLiveView", window, "End user: live view");
                view.logBookView = View("EndUserLogBookView", window, "End user: logbook");
                view.systemView = View("EndUserSystemView", window, "End user: system");
                // The six content screens return to the menu through ShowContentSelection, the
                // same method the login button calls. The connect, login and menu screens get no
                // Back button.
                foreach (GameObject screen in new[] { view.valueLogMeterSelectionView, view.valueLogView, view.liveviewMeterSelectionView, view.liveviewView, view.logBookView, view.systemView })
                    Button("EndUserBackButton", screen, "Back", view.ShowContentSelection);

                // Logbook from the gateway's short log.
                var logModel = ScriptableObject.CreateInstance<ME2020_MeterDataListModel>();
                var logBook = view.logBookView.AddComponent<APP4020_EndUserLogBook>();
                logBook.model = model;
                logBook.meterLogModel = logModel;
                LogList(view.logBookView, "EndUserLogList", logModel, _logRow);

                // System: gateway data, one row per meter and the first control box.
                var system = view.systemView.AddComponent<APP4021_EndUserSystem>();
                system.model = model;
                system.txt_deviceId = Text("EndUserDeviceId", view.systemView, "");
                system.txt_firmwareVersion = Text("EndUserFirmware", view.systemView, "");
                // Range(0, 6) gives six meter slots named EndUserMeterInfo0 to EndUserMeterInfo5.
                // Each one is built by MeterInfo with its own label and value texts.
                system.MeterInfos = Enumerable.Range(0, 6).Select(i => MeterInfo(UiObj("EndUserMeterInfo" + i, view.systemView))).ToArray();
                // The control-box pop-up component is placed inside the system screen with both
                // the charger and PV values switched on. The charger meter tile is set as its
                // charger tile.
                P1014_ControlBoxPopUp box = system.controlboxInfo = UiObj("EndUserControlBox", view.systemView).AddComponent<P1014_ControlBoxPopUp>();
                box.ShowChargerValues = box.ShowPVValues = true;
                box.chargerTile = _tiles.ChargerMeter;
                box.i18n_MeterValue = I18n("EndUserChargerValue", box.gameObject);
                box.i18n_MeterUnit = I18n("EndUserChargerUnit", box.gameObject);
                box.txt_PVSetting = Text("EndUserPVSetting", box.gameObject, "");
            }

            #endregion

            #region Stage 6

            // The stage-6 EMT app with the production chart, the redispatch story, the SMGW pop-ups of the
            // two endpoint gateways and the clock pause.
            private static void Stage6(TileSet _tiles, GameObject _root)
            {
                // First throws InvalidOperationException if no object named PositionTilemap
                // exists, so the position tilemap must be present when this runs.
                Tilemap positions = EngineHost.AllGameObjects().First(g => g.name == "PositionTilemap").GetComponent<Tilemap>();
                // Each marker is an empty object under the stage root, placed at the cell's world
                // position from CellToWorld.
                Transform Marker(string _name, Vector3Int _cell)
                {
                    GameObject marker = Obj(_name, _root);
                    marker.transform.position = positions.CellToWorld(_cell);
                    return marker.transform;
                }
                // The EMT marker at cell (7, 5) is used twice: as the story's EMT position and as
                // the pause system's EMT tile position.
                Transform emt = Marker("EMTStage6Marker", new Vector3Int(7, 5, 0));

                // Stage 6 gets its own canvas. Parenting it to the stage root with
                // worldPositionStays false keeps its local layout.
                GameObject canvas = Canvas("Stage6Canvas");
                canvas.transform.SetParent(_root.transform, false);
                // The view instance is discarded; only the window is needed to hold the chart,
                // buttons and toggles.
                GameObject window = AppWindow("EMTStage6", canvas, out APP5010_EMTStage6AppView _);
                GameObject chartObject = UiObj("ProductionChart", window);
                var chart = chartObject.AddComponent<APP3080_ElectricityProductionChart>();
                chart.lineChart = chartObject.AddComponent<GraphChart>();
                // One chart category is added per ProductionType, named by ToString, each with its
                // own named material such as GasFill. ProductionChartReadout relies on these names
                // when it looks categories up by enum name.
                foreach (ProductionType type in System.Enum.GetValues(typeof(ProductionType)))
                    chart.lineChart.DataSource.AddCategory(type.ToString(), new Material((Material)null) { name = type + "Fill" });
                chart.btn_redispatch = Button("RedispatchButton", window, "Redispatch", chart.Redispatch);
                chart.txt_RedispatchDone = Text("RedispatchDoneText", window, "Redispatch done: the shortage is covered").gameObject;
                var toggles = new Dictionary<ProductionType, UnityAction<bool>>
                {
                    [ProductionType.Gas] = chart.ToggleGas, [ProductionType.Storage] = chart.ToggleStorage, [ProductionType.Water] = chart.ToggleWater,
                    [ProductionType.PV] = chart.TogglePV, [ProductionType.WindOffshore] = chart.ToggleWindOffshore, [ProductionType.WindOnShore] = chart.ToggleWindOnShore,
                    [ProductionType.TotalUsage] = chart.ToggleTotalUsage, [ProductionType.TotalProduction] = chart.ToggleTotalProduction, [ProductionType.SupplyShortage] = chart.ToggleSupplyShortage,
                };
                // One toggle is made per dictionary entry, named "Toggle" + type, for example
                // ToggleGas. Each starts on and is wired to the chart's method for that type.
                foreach (var toggle in toggles) Toggle("Toggle" + toggle.Key, window, toggle.Key.ToString(), true, toggle.Value);
                var readout = chartObject.AddComponent<ProductionChartReadout>();
                readout.chart = chart.lineChart;
                readout.text = Text("ProductionChartReadout", window, "");

                // Story: redispatch explanation and task once both endpoints are connected, then win and restart.
                var story = _root.AddComponent<ST1040_Stage6>();
                story.emtPosition = emt;
                story.redispatchPopUp = StoryPopUp("Stage6Redispatch", "The grid runs short this evening: open the EMT app.");
                story.redispatchAufgabePopUp = StoryPopUp("Stage6RedispatchTask", "Task: redispatch the power plants.");
                story.WinPopUp = StoryPopUp("Stage6Win", "Well done: the supply is secured.");
                // The restart component's popUpName is the database key. Its prefab is registered
                // only when the database has no pop-up by that name yet, unlike StoryPopUp, which
                // adds without checking.
                story.successPopUp = _root.AddComponent<UI2010_Restart>();
                if (UIPopupDatabase.Get(story.successPopUp.popUpName) == null)
                    UIPopupDatabase.Add(story.successPopUp.popUpName, PopUpPrefab(story.successPopUp.popUpName, "Play again?", "RestartYesButton"));
                _root.AddComponent<ST3020_Stage6PauseTimeSystem>().EMTTilePostion = emt;

                // The endpoint gateways' pop-ups list these meters.
                var smgwPopUps = _root.AddComponent<ST3010_Stage6SMGWPopUps>();
                // The producer gateway at cell (9, 6) reports firmware "2.1" with the PV meter at
                // 812 and the electricity meter at 95. The consumer at (6, 6) reports "2.0" with
                // the electricity meter at 4310, the gas meter at 1270 and the charger meter at
                // 388.
                smgwPopUps.PopUpInfos = new List<ST3020_Stage6SMGWPopUpInfo>
                {
                    SMGWInfo(Marker("ProducerMarker", new Vector3Int(9, 6, 0)), "2.1", (_tiles.PVMeter, 812), (_tiles.Meter, 95)),
                    SMGWInfo(Marker("ConsumerMarker", new Vector3Int(6, 6, 0)), "2.0", (_tiles.Meter, 4310), (_tiles.GasMeter, 1270), (_tiles.ChargerMeter, 388)),
                };
                // A single pop-up prefab is shared by both endpoint tiles.
                GameObject popUp = SMGWStage6PopUpPrefab();
            foreach (T1022_SMGWTile endpoint in new[] { _tiles.SMGWProducer, _tiles.SMGWConsumer })
            {
                // The assignments change the endpoint tile objects held by the tile set, so every
                // use of these tiles sees the new prefabs.
                endpoint.textBoxPrefab = popUp;
                // Secured as the level's SMGW is.
                endpoint.connectionSecurityPrefab = _tiles.SMGW.connectionSecurityPrefab;
                endpoint.connectionSecurityKeyPrefab = _tiles.SMGW.connectionSecurityKeyPrefab;
                endpoint.securityChipPrefab = _tiles.SMGW.securityChipPrefab;
            }
            }

            /// <summary>
            /// Each (tile, reading) pair becomes one pop-up meter entry. For example,
            /// (_tiles.PVMeter, 812) gives meterTile PVMeter, that tile's current i18n_NameID and
            /// defaultReading 812.
            /// </summary>
            private static ST3020_Stage6SMGWPopUpInfo SMGWInfo(Transform _marker, string _firmware, params (T1021_MeterTile tile, int reading)[] _meters)
                => new ST3020_Stage6SMGWPopUpInfo
                {
                    postionMarker = _marker,
                    firmwareVersion = _firmware,
                    connectedMeters = _meters.Select(m => new ST3030_Stage6SMGWPopUpMeter { meterTile = m.tile, i18n_NameID = m.tile.i18n_NameID, defaultReading = m.reading }).ToList(),
                };

            private static GameObject SMGWStage6PopUpPrefab()
            {
                // The prefab gets a RectTransform and a Canvas of its own. The meter rows use a
                // second prefab, which MeterInfo fills with label and value texts, and those rows
                // go under SMGWStage6Meters.
                GameObject prefab = EngineHost.MakePrefab("SMGWStage6PopUp");
                prefab.AddComponent<RectTransform>();
                prefab.AddComponent<Canvas>();
                var popUp = prefab.AddComponent<P1015_SMGWStage6PopUp>();
                popUp.txt_deviceId = Text("SMGWStage6DeviceId", prefab, "");
                popUp.txt_firmwareVersion = Text("SMGWStage6Firmware", prefab, "");
                popUp.MeterInfoParent = UiObj("SMGWStage6Meters", prefab);
                popUp.MeterInfoPrefab = EngineHost.MakePrefab("SMGWStage6MeterRow");
                popUp.MeterInfoPrefab.AddComponent<RectTransform>();
                MeterInfo(popUp.MeterInfoPrefab);
                return prefab;
            }

            /// <summary>
            /// The prefab is registered in UIPopupDatabase under _name, and the returned object
            /// carries that same name. Its button is _name + "OkButton", for example
            /// Stage6WinOkButton. autoHide is false.
            /// </summary>
            private static P2020_TutorialDoozyPopUp StoryPopUp(string _name, string _text)
            {
                UIPopupDatabase.Add(_name, PopUpPrefab(_name, _text, _name + "OkButton"));
                return new P2020_TutorialDoozyPopUp { popUpName = _name, autoHide = false };
            }

            /// <summary>
            /// The prefab is named NAME + "PopUp" and its text NAME + "Text". The button comes from
            /// MakeButton directly, so no click handler is attached here.
            /// </summary>
            private static GameObject PopUpPrefab(string _name, string _text, string _button)
            {
                GameObject prefab = EngineHost.MakePrefab(_name + "PopUp");
                prefab.AddComponent<RectTransform>();
                prefab.AddComponent<UIPopup>();
                Text(_name + "Text", prefab, _text);
                MakeButton(_button, prefab, "OK");
                return prefab;
            }

            #endregion

            #region Parts

            // A screen: inactive until its view shows it, with a title text NAME + "Title".
            private static GameObject View(string _name, GameObject _parent, string _title)
            {
                GameObject view = UiObj(_name, _parent);
                Text(_name + "Title", view, _title);
                // Deactivating after the title is added hides the whole screen, title included,
                // until a view activates it.
                view.SetActive(false);
                return view;
            }

            /// <summary>
            /// The identifier-driven text sits on the same object as the I18n text it drives.
            /// </summary>
            private static SyvadexI18nTextFromIdentifier IdentifierText(string _name, GameObject _parent)
                => I18n(_name, _parent).gameObject.AddComponent<SyvadexI18nTextFromIdentifier>();

            private static Button Button(string _name, GameObject _parent, string _label, UnityAction _onClick)
            {
                Button button = MakeButton(_name, _parent, _label);
                // A null handler is allowed. The stepper buttons use it, and they get no listener
                // at all.
                if (_onClick != null) button.onClick.AddListener(_onClick);
                return button;
            }

            private static Toggle Toggle(string _name, GameObject _parent, string _label, bool _isOn, UnityAction<bool> _onChanged)
            {
                GameObject go = UiObj(_name, _parent);
                var toggle = go.AddComponent<Toggle>();
                // isOn is set before the listener is attached, so the starting value never calls
                // _onChanged. For example, the stage-6 toggles start on without calling
                // chart.ToggleGas and the other methods.
                toggle.isOn = _isOn;
                Text(_name + "Label", go, _label);
                if (_onChanged != null) toggle.onValueChanged.AddListener(_onChanged);
                return toggle;
            }

            private static SyvadexTranslationIdentifier Identifier(string _section, string _line)
            {
                // The identifier is created at runtime. Its section and line are written through
                // Set by field name rather than by assignment. For example, Identifier("tiles",
                // meter.name) gives the meter names used in Build.
                var identifier = ScriptableObject.CreateInstance<SyvadexTranslationIdentifier>();
                Set(identifier, "section", _section);
                Set(identifier, "line", _line);
                return identifier;
            }

            private static P1013_SMGWPopUpMeterInfo MeterInfo(GameObject _go)
            {
                var info = _go.AddComponent<P1013_SMGWPopUpMeterInfo>();
                // Child texts take the object's name plus "Label" or "Value", for example
                // EndUserMeterInfo0Label and EndUserMeterInfo0Value.
                info.i18n_MeterLabel = I18n(_go.name + "Label", _go);
                info.i18n_meterValue = I18n(_go.name + "Value", _go);
                return info;
            }

            private static void LogList(GameObject _view, string _name, ME2020_MeterDataListModel _model, GameObject _row)
            {
                var list = _view.AddComponent<ME2010_MeterDataLogList>();
                list.model = _model;
                list.entryPrefab = _row;
                list.listParent = UiObj(_name, _view).transform;
                // A scrolled list, back at its top each time its screen opens.
                var top = _view.AddComponent<U4000_SetScrollbarOnEnable>();
                // The ScrollRect goes on the list parent. A valueToSet of 1 on the vertical axis
                // is the top end of Unity's normalized scroll position.
                top.scrollRect = list.listParent.gameObject.AddComponent<ScrollRect>();
                top.setVertical = true;
                top.valueToSet = 1;
                list.entryPoolParent = UiObj(_name + "Pool", _view);
                // The pool parent is inactive, so entries kept in the pool stay hidden. With
                // entryPoolItemsToPrepare at 0, no entries are prepared ahead.
                list.entryPoolParent.SetActive(false);
                list.entryPoolItemsToPrepare = 0;
            }

            // A log row: meter, IDs, billing period, totals and (day/night tariff only) the two usages.
            private static GameObject LogRowPrefab()
            {
                GameObject row = EngineHost.MakePrefab("LogRow");
                row.AddComponent<RectTransform>();
                var fill = row.AddComponent<ME2030_FillMeterDataEntry>();
                fill.i18n_MeterName = IdentifierText("RowMeterName", row);
                fill.txt_MeteringID = Text("RowMeteringId", row, "");
                fill.txt_MeterID = Text("RowMeterId", row, "");
                fill.i18N_billingPeriod = IdentifierText("RowBillingPeriod", row);
                // The billing-period text is given the identifier for either yearly or monthly
                // billing, both from the meterLog section.
                fill.i18N_yearlyTranslationID = Identifier("meterLog", "yearlyBilling");
                fill.i18N_monthlyTranslationID = Identifier("meterLog", "monthlyBilling");
                fill.txt_OBISCode = Text("RowObisCode", row, "");
                fill.i18N_Unit = I18n("RowUnit", row);
                fill.i18n_TotalMeterValue = I18n("RowTotalValue", row);
                fill.i18n_TotalMeterUsage = I18n("RowTotalUsage", row);
                // The main and side usage values each sit inside their own container object.
                fill.ctn_MainMeterUsage = UiObj("RowMainUsage", row);
                fill.ctn_SideMeterUsage = UiObj("RowSideUsage", row);
                fill.i18n_MainMeterUsage = I18n("RowMainUsageValue", fill.ctn_MainMeterUsage);
                fill.i18n_SideMeterUsage = I18n("RowSideUsageValue", fill.ctn_SideMeterUsage);
                return row;
            }

            private static Button MeterButtonPrefab()
            {
                GameObject prefab = EngineHost.MakePrefab("MeterButton");
                prefab.AddComponent<RectTransform>();
                prefab.AddComponent<Image>();
                Text("MeterButtonLabel", prefab, "");
                // Returns the Button component rather than the object. The Image gives the button
                // a graphic, and the label text starts empty.
                return prefab.AddComponent<Button>();
            }

            private static GameObject PackagePrefab(string _name)
            {
                GameObject prefab = EngineHost.MakePrefab(_name);
                // The sprite comes from BlankSprite keyed by the prefab's name. The Animator gets
                // no controller here.
                prefab.AddComponent<SpriteRenderer>().sprite = BlankSprite(_name);
                prefab.AddComponent<Animator>();
                return prefab;
            }

            // A scrolled chart (viewport 600 wide, content and chart 2400 wide) with its meter name, ID and unit.
            private static void ChartFrame(GameObject _view, string _name, out RectTransform _viewport, out RectTransform _content, out Scrollbar _scrollbar,
                out GameObject _chart, out TextMeshProUGUI _meterId, out SyvadexI18nTextFromIdentifier _meterName, out SyvadexI18nText _unit)
            {
                _meterName = IdentifierText(_name + "MeterName", _view);
                _meterId = Text(_name + "MeterId", _view, "");
                _unit = I18n(_name + "Unit", _view);
                _viewport = UiObj(_name + "Viewport", _view).GetComponent<RectTransform>();
                _viewport.sizeDelta = new Vector2(600, 300);
                _content = UiObj(_name + "Content", _viewport.gameObject).GetComponent<RectTransform>();
                // The content is 2400 / 600 = 4 times the viewport's width, so the viewport shows
                // a quarter of the chart at a time. The scrollbar sits on the view, outside the
                // viewport.
                _content.sizeDelta = new Vector2(2400, 300);
                _chart = UiObj(_name + "Chart", _content.gameObject);
                _chart.GetComponent<RectTransform>().sizeDelta = new Vector2(2400, 300);
                _scrollbar = UiObj(_name + "Scrollbar", _view).AddComponent<Scrollbar>();
            }

            // Value, x-axis and y-axis label templates; the label managers clone them under the chart.
            private static void ChartLabels<T>(Syvadex.Charts.SyvadexChartLabelManager<T> _labels, string _name, Transform _parent) where T : MonoBehaviour
            {
                // Each template is a separate prefab named NAME + kind + "Label", for example
                // ReadingXLabel, carrying a RectTransform and a TextMeshProUGUI.
                GameObject Template(string _kind)
                {
                    GameObject label = EngineHost.MakePrefab(_name + _kind + "Label");
                    label.AddComponent<RectTransform>();
                    label.AddComponent<TextMeshProUGUI>();
                    return label;
                }
                _labels.labelTemplate = Template("Value");
                _labels.xAxisLabelTemplate = Template("X");
                _labels.yAxisLabelTemplate = Template("Y");
                // The value, x-axis and y-axis labels all share the chart object's transform as
                // their parent.
                _labels.valueAxisLabelParent = _labels.xAxisLabelParent = _labels.yAxisLabelParent = _parent;
            }

            #endregion
        }
    }

    // What the chart plug-in would draw, as text: the hours and lines shown, the scale, the hours with
    // a supply shortage and the total production of the first (current) hour.
    public class ProductionChartReadout : MonoBehaviour
    {
        /// <summary>
        /// Both fields are set by Stage6: the GraphChart of the production chart and the readout
        /// text.
        /// </summary>
        public GraphChart chart;
        public TextMeshProUGUI text;

        /// <summary>
        /// LateUpdate runs every frame after all Update calls, so the text is rewritten from the
        /// data as it stands at the end of each frame.
        /// </summary>
        private void LateUpdate()
        {
            GraphData data = chart.DataSource;
            // Category names are taken from the ProductionType names, the same ones Stage6
            // registers. Only lines that have points are listed, in enum order.
            var lines = System.Enum.GetNames(typeof(ProductionType)).Where(c => data.GetPointCount(c) > 0).ToList();
            string shortage = ProductionType.SupplyShortage.ToString();
            // Counts the shortage points whose y is above 0. For example, y values 0, 0.4, 1.2 and
            // 0 give 2 hours.
            int shortHours = Enumerable.Range(0, data.GetPointCount(shortage)).Count(i => data.GetPoint(shortage, i).y > 0);
            // The hour count is the point count of the first listed line, or 0 when no line has
            // points.
            int hours = lines.Count == 0 ? 0 : data.GetPointCount(lines[0]);
            string total = ProductionType.TotalProduction.ToString();
            // Takes the TotalProduction point with the smallest x. With no points, FirstOrDefault
            // yields the default value.
            var now = Enumerable.Range(0, data.GetPointCount(total)).Select(i => data.GetPoint(total, i)).OrderBy(p => p.x).FirstOrDefault();
            // x is turned into a time of day through ChartDateUtility and y is printed with one
            // decimal; for example, a y of 41.26 shows as 41.3. VerticalViewSize is printed as the
            // top of the scale.
            text.text = $"{hours} h of {string.Join(" ", lines)}; scale 0-{data.VerticalViewSize} GW; supply shortage in {shortHours} h; "
                + $"{ChartDateUtility.ValueToDate(now.x):HH:mm} production {now.y:0.0} GW";
        }
    }
}
