/*
 * Checks the example program's apps end to end: each test resets the game with TestWorld.Start,
 * drives it with text commands such as press, click, wait and show through TestWorld.Run, and then
 * inspects the result. Components are found by scanning EngineHost.AllGameObjects, tile instances
 * through M1010_ObjectTileInstances, and connections through C1010_ConnectionManager. Handlers
 * registered on E1010_Events record what the game sends, so each is registered just before the
 * step whose events it should count. ConfiguredStage5 bundles the long setup that two tests share,
 * and GatewayChain is reused by a third.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using BRIRENIX.UI_UserInterface.UI4000_Visualizers;
using ChartAndGraph;
using Doozy.Engine.UI;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The apps (GWA, EMT, end user, EMT stage 6) and stage 6, driven through the example's scenes.
    public class AppsTests
    {
        // The gateway admin joins SMGW and EMT; the EMT contract, then the SMGW configuration is sent.
        private static readonly string[] GatewayChain =
        {
            "click 2 5", "click 3 4", "click 4 4", "wait 20", "click 2 6", "click 3 6", "click 4 6", "wait 5",
            "press EMTSendConfigButton", "wait 5", "press GWASendButton", "wait 5",
        };

        /// <summary>
        /// Short alias for the tile set the example scenes expose, so each tile lookup reads as
        /// Tiles.GWA, Tiles.EMT and so on.
        /// </summary>
        private static ExampleScenes.TileSet Tiles => ExampleScenes.Tiles;

        /// <summary>
        /// Returns the first component of type T in the order AllGameObjects yields objects,
        /// inactive ones included; First throws InvalidOperationException when no object carries
        /// one, which fails the test at the lookup.
        /// </summary>
        private static T Find<T>() where T : Component =>
            EngineHost.AllGameObjects().Select(g => g.GetComponent<T>()).First(c => c != null);

        /// <summary>
        /// Single throws unless the tile has exactly one instance of type T, so every use also
        /// asserts that no duplicate instance was created.
        /// </summary>
        private static T Instance<T>(T1020_ObjectTile _tile) where T : T2020_ObjectTileInstance =>
            M1010_ObjectTileInstances.instance.GetObjectInstances(_tile).OfType<T>().Single();

        /// <summary>
        /// True when any object of that name is active in the hierarchy; an inactive object of the
        /// same name does not count.
        /// </summary>
        private static bool Shown(string _name) => EngineHost.AllGameObjects().Any(g => g.name == _name && g.activeInHierarchy);

        // Stage 5 with SMGW–EMT, the gateway chain, both control boxes and the meter sending its readings; the EMT app open.
        internal static void ConfiguredStage5()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage5Button", "click 5 4", "wait 2");
            TestWorld.Run(GatewayChain);
            TestWorld.Run("click 2 3", "click 3 3", "click 6 2", "click 6 1", "wait 5", "click 2 1", "click 3 2", "click 4 2", "wait 50",
                "press EMTCloseButton", "press GWACloseButton", "click 4 5");
        }

        [Fact]
        public void GwaAppOpensAndSendsTheConfigurationOnceTheSmgwLinkIsBack()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button", "click 1 5");
            var gwa = Find<APP2010_GwaAppView>();
            // Right after the first click the GWA app must be open and showing its sleep view,
            // bound to the one GWA tile instance.
            Assert.True(gwa.appWindow.activeSelf && gwa.sleepView.activeSelf);
            Assert.Same(Instance<T2025_GWATileInstance>(Tiles.GWA), gwa.model.currentGwaInstance);

            TestWorld.Run("press GWACloseButton", "click 4 4", "wait 3", "click 2 5", "click 3 4", "click 3 3", "wait 20",
                "click 2 6", "click 3 6", "click 4 6", "wait 5", "press EMTDayNightToggle", "press EMTSendConfigButton", "wait 5");
            // With the gateway chain partly built and the EMT configuration sent, the GWA app must
            // have moved on to its setup view.
            Assert.True(gwa.setupConfigView.activeInHierarchy);

            // The same click repeated further down brings the link back; between the two, the app
            // is expected to show reconnectConfigView.
            TestWorld.Run("click 3 4", "wait 3");
            Assert.True(gwa.reconnectConfigView.activeInHierarchy);
            var sent = new List<C2010_Connection>();
            // Registered only now, so the list holds just the configuration sent by GWASendButton;
            // sent.Single then fails on zero or on several sends.
            E1010_Events.SendGWAConfiguration.Register(sent.Add);
            TestWorld.Run("click 3 4", "wait 20", "press GWASendButton", "wait 5");

            // The connection handed to the event must be the very one the model's
            // currentConfigConnectionID names in the connection manager.
            Assert.Equal(C1010_ConnectionManager.instance.GetConnection(gwa.model.currentConfigConnectionID), sent.Single());
            Assert.True(gwa.DoneSendSettingsView.activeInHierarchy);
            Assert.True(Instance<T2022_SMGWTileInstance>(Tiles.SMGW).isConfigurated);
            var contract = Find<APP2110_GWAContractView>();
            // The day-night toggle pressed before the EMT sent its contract must appear as on in
            // the GWA's contract view, together with yearly billing.
            Assert.True(contract.isDayNightTariff.isOn && contract.isYearlyBilling.isOn);
        }

        [Fact]
        public void EmtAppShowsItsScreensAndRefreshesOnNewData()
        {
            ConfiguredStage5();
            var emt = Find<APP3010_EmtAppView>();
            var emtInstance = Instance<T20231_EMTStage1to5TileInstance>(Tiles.EMT);
            Assert.True(APP3010_EmtAppView.isActive && emt.startView.activeInHierarchy);
            Assert.Same(emtInstance, emt.model.currentEmtInstance);
            // The EMT view's configured connection must be the one joining the GWA and EMT
            // instances, looked up by their guids.
            Assert.Equal(emt.model.currentConfigConnectionID, C1010_ConnectionManager.instance.GetConnectionOfTiles(Instance<T2025_GWATileInstance>(Tiles.GWA).guid, emtInstance.guid).ConnectionID);
            Assert.Contains("Energiemanagement (geöffnet)", TestWorld.Run("show"));

            TestWorld.Run("press EMTLogButton");
            // Rows are counted before the wait; after it there must be more active list rows, and
            // rows > 0 makes sure the log showed anything at all.
            int rows = EngineHost.AllGameObjects().Count(g => g.name.StartsWith("listviewItem_") && g.activeInHierarchy);
            TestWorld.Run("wait 10");
            Assert.True(rows > 0 && EngineHost.AllGameObjects().Count(g => g.name.StartsWith("listviewItem_") && g.activeInHierarchy) > rows);

            TestWorld.Run("press EMTBackButton", "press EMTReadingButton", "press MeterButton0");
            var bars = Find<UI4011_LogVisualizer>();
            Assert.True(bars.gameObject.activeInHierarchy);
            Assert.Equal(96, bars.dataSet.Columns);
            // The bar chart's first cell must equal the first total reading of the last day's
            // on-demand log, converted to float for the comparison.
            Assert.Equal((float)emtInstance.GetOnDemandLogData(emtInstance.LastDayData).meterReadings.Values[0].TotalMeterReading, bars.dataSet[0, 0]);
            TestWorld.Run("press EMTBackButton", "press EMTElectricityButton");
            // Both visualizers must start from the same first value, so the electricity view reads
            // the same log data as the readings view.
            Assert.Equal(bars.dataSet[0, 0], Find<UI4021_ElectricityVisualizer>().dataSet[0, 0]);

            TestWorld.Run("press EMTCloseButton");
            Assert.False(APP3010_EmtAppView.isActive);
            // Carriage returns are removed so the newline check holds whatever line ending show
            // writes; closed, the label ends right after its name instead of carrying the suffix
            // seen while open.
            Assert.Contains("EMTLabel: Energiemanagement\n", TestWorld.Run("show").Replace("\r", ""));
        }

        [Fact]
        public void ControlSettingsReachOnlyTheBoxesOfTheChosenType()
        {
            ConfiguredStage5();
            var done = new List<(bool pv, bool charger)>();
            // Only the PV and charger flags of each finished send are kept, in the order the sends
            // complete.
            E1010_Events.OnControlSettingsSendDone.Register((_pv, _charger, _on, _value, _max) => done.Add((_pv, _charger)));
            TestWorld.Run("press EMTControlButton", "wait 3");
            Assert.True(Find<APP3010_EmtAppView>().controlView.activeInHierarchy);
            T2026_ControlBoxInstance pvBox = Instance<T2026_ControlBoxInstance>(Tiles.ControlBoxPV), chargerBox = Instance<T2026_ControlBoxInstance>(Tiles.ControlBoxCharger);

            TestWorld.Run("press ChargerPlusButton", "press SendControlButton", "wait 5");
            // One send after ChargerPlusButton reached only the charger box, so the list holds a
            // single (false, true) entry.
            Assert.Equal(new[] { (false, true) }, done);
            // The charger setting lands as 1 on the charger box and stays 0 on the PV box.
            Assert.Equal((1, 0), (chargerBox.charger, pvBox.charger));
            Animator charging = Find<ME1030_AnimCharger>().anim_Charger;
            Assert.True(charging.GetBool("IsCharging") && charging.GetFloat("ChargingSpeed") > 0);

            TestWorld.Run("press PVToggle", "press SendControlButton", "wait 5");
            // The PV send is appended after the charger one, so both entries appear in that order.
            Assert.Equal(new[] { (false, true), (true, false) }, done);
            Assert.True(pvBox.PVIsOn && !chargerBox.PVIsOn);
            Assert.True(Shown("PVIndicatorOn") && !Shown("PVIndicatorOff"));
            // Once the settings are sent, the send button stays off until something is changed
            // again.
            Assert.False(Find<APP3070_SendControlSettings>().btn_SendSettings.interactable);
        }

        [Fact]
        public void ControlSettingsOfAnEmtWithoutGatewayStillFollowTheirToggle()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button", "click 2 6", "click 3 6", "click 4 6", "wait 3");
            var settings = Find<APP3070_SendControlSettings>();

            // The view is opened by calling ShowControlView directly; no gateway chain has run,
            // yet the send button starts off and turns on with the first toggle press.
            Find<APP3010_EmtAppView>().ShowControlView();
            Assert.False(settings.btn_SendSettings.interactable);
            TestWorld.Run("press PVToggle");

            Assert.True(settings.btn_SendSettings.interactable);
        }

        [Fact]
        public void ControlButtonNeedsCorrectAndReadyLinks()
        {
            TestWorld.Start();
            // The SMGW–EMT link runs through the SMGW's HAN port: a wrong network.
            TestWorld.Run("press Stage5Button", "click 6 4", "click 5 5", "wait 3");
            TestWorld.Run(GatewayChain);
            TestWorld.Run("click 2 3", "click 3 3", "wait 5", "press GWACloseButton", "press EMTCloseButton", "click 4 5");

            // Even with the gateway chain complete, a link through the wrong port keeps the
            // control button off.
            Assert.False(Find<APP3130_ControlButtonActivator>().btn_Control.interactable);
        }

        [Fact]
        public void EndUserAppFollowsTheSmgwLink()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button", "click 7 3");
            var app = Find<APP4010_EndUserAppView>();
            Assert.True(app.connectSMGWView.activeInHierarchy);

            TestWorld.Run("click 6 3", "wait 5");
            // Clicking at 6 3 and waiting moves the app from connectSMGWView to loginView.
            Assert.True(app.loginView.activeInHierarchy);
            TestWorld.Run("click 2 1", "click 3 2", "click 4 2", "wait 40");
            var smgw = Instance<T2022_SMGWTileInstance>(Tiles.SMGW);
            string shown = TestWorld.Run("press EndUserLoginButton", "press EndUserSystemButton", "show");
            // The system screen must print the device id of the one SMGW instance.
            Assert.Contains("text EndUserDeviceId: " + smgw.deviceID, shown);
            TestWorld.Run("press EndUserBackButton", "press EndUserLogBookButton");
            // One active list row for each short-log entry; inactive rows left from earlier lists
            // are not counted.
            Assert.Equal(smgw.GetShortLog().Length, EngineHost.AllGameObjects().Count(g => g.name.StartsWith("listviewItem_") && g.activeInHierarchy));

            // The same click as before takes the app back to connectSMGWView, so the view follows
            // the link instead of staying logged in.
            TestWorld.Run("click 6 3", "wait 2");
            Assert.True(app.connectSMGWView.activeInHierarchy);
        }

        [Fact]
        public void Stage6StoryRunsFromBothEndpointsToTheRestart()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage6Button", "click 8 5", "wait 5");
            // Loading stage 6 puts the clock at a fixed start time; the check after the next click
            // expects it to have moved past that.
            Assert.Equal(new System.DateTime(2024, 1, 1, 11, 0, 0), TS1020_TimeSystemModel.time);
            Assert.Contains("SMGWStage6MeterRowValue: 812", TestWorld.Run("click 9 6", "show"));

            TestWorld.Run("click 6 5", "wait 5");
            Assert.True(TS1020_TimeSystemModel.time > new System.DateTime(2024, 1, 1, 11, 0, 0));
            Assert.True(Find<APP5010_EMTStage6AppView>().appWindow.activeSelf);
            Assert.True(Shown("Stage6RedispatchText"));
            TestWorld.Run("press Stage6RedispatchOkButton", "wait 2");
            Assert.True(Shown("Stage6RedispatchTaskText"));
            // A later connection leaves the story where it is.
            TestWorld.Run("click 6 3", "wait 3");
            // A second connection after the redispatch text was dismissed must not bring the text
            // back.
            Assert.False(Shown("Stage6RedispatchText"));

            int redispatches = 0;
            // Counted from here on, so only the RedispatchButton press adds to it, and it must add
            // exactly one.
            E1010_Events.OnRedispatch.Register(() => redispatches++);
            TestWorld.Run("press RedispatchButton", "wait 2");
            Assert.Equal(1, redispatches);
            Assert.True(Shown("Stage6WinText") && !Shown("Stage6RedispatchTaskText"));
            TestWorld.Run("press Stage6WinOkButton", "wait 2", "press RestartOk", "wait 3");
            // After the restart, the show output must list the Stage1ButtonLabel text again.
            Assert.Contains("text Stage1ButtonLabel", TestWorld.Run("show"));
        }

        [Fact]
        public void ProductionChartShows48HoursAndRedispatchSwitchesToTheCorrectedProjection()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage6Button", "click 8 5", "click 6 5", "wait 3");
            GraphData data = Find<APP3080_ElectricityProductionChart>().lineChart.DataSource;
            // Chart series are keyed by string, so the enum names serve as series names.
            string Shortage = ProductionType.SupplyShortage.ToString(), Gas = ProductionType.Gas.ToString();
            // Counts the shortage points with a positive y; being a local function, it reads the
            // data again on each call and so sees every redraw.
            int ShortHours() => Enumerable.Range(0, data.GetPointCount(Shortage)).Count(i => data.GetPoint(Shortage, i).y > 0);
            // Sorts the 48 gas points by x and takes the y of the earliest, so the result does not
            // depend on the order the points are stored in.
            double GasNow() => Enumerable.Range(0, 48).Select(i => data.GetPoint(Gas, i)).OrderBy(p => p.x).First().y;

            // Every production type must carry exactly 48 points before any toggle is pressed.
            Assert.All(System.Enum.GetNames(typeof(ProductionType)), _type => Assert.Equal(48, data.GetPointCount(_type)));
            Assert.Equal(5, ShortHours());
            Assert.Equal(22, GasNow());

            // Toggling a type redraws without it, and back; the past hour keeps its recorded values.
            TestWorld.Run("press TogglePV");
            Assert.Equal(0, data.GetPointCount(ProductionType.PV.ToString()));
            TestWorld.Run("press TogglePV");
            Assert.Equal(48, data.GetPointCount(ProductionType.PV.ToString()));
            Assert.Equal(22, GasNow());

            TestWorld.Run("press RedispatchButton");
            // After the redispatch no hour is short any more, the button is hidden and the done
            // text shows instead.
            Assert.Equal(0, ShortHours());
            Assert.True(Shown("RedispatchDoneText") && !Shown("RedispatchButton"));
        }
    }
}
