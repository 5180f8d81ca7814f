/*
 * Drives the example's map scenes through TestWorld's scripted commands (clicks on hex cells,
 * button presses, waits) and checks the connections, tiles, events, pop-ups and clock that result.
 * Most tests begin with StartStage1, which starts the world, loads stage 1 and records each
 * connection announced by OnConnectionCreated into the shared created list, so a test reads that
 * list after its script has run. The helpers look up the one connection between two object tiles,
 * the connection-map tile at a cell, and the one instance kept for a tile; because they use
 * Single, a missing or duplicated match fails the test. A few tests call static utilities directly
 * without starting a world.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using Example;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

namespace Tests
{
    // Map play: connections by clicks, their encryption and configuration, data packages, the clock and meter counting.
    public class MapPlayTests
    {
        /// <summary>
        /// Filled only after StartStage1 has registered its Add; xUnit builds a new class instance
        /// per test, so no test sees another's entries.
        /// </summary>
        private readonly List<C2010_Connection> created = new List<C2010_Connection>();

        /// <summary>
        /// The order matters: the world starts, stage 1 loads, and only then is the listener
        /// registered, so only connections announced after the stage button press land in created.
        /// </summary>
        private void StartStage1()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button");
            E1010_Events.OnConnectionCreated.Register(created.Add);
        }

        /// <summary>
        /// Single throws unless exactly one connection matches the two tile names, so a missing or
        /// duplicated link fails the calling test at once.
        /// </summary>
        private static C2010_Connection Link(T1020_ObjectTile _a, T1020_ObjectTile _b) =>
            C1010_ConnectionManager.instance.GetConnections().Single(c => c.IsConnectionOfTiles(_a.name, _b.name));

        /// <summary>
        /// Reads the connection tilemap at z 0; null means no connection tile is at that cell,
        /// which several tests use to prove a cell was cleared.
        /// </summary>
        private static TileBase TileAt(int _x, int _y) => M2010_TilemapKeeper.instance.GetConnectionTilemap().GetTile(new Vector3Int(_x, _y, 0));

        /// <summary>
        /// OfType keeps only the tile's instances of the requested subclass, and Single demands
        /// exactly one of them.
        /// </summary>
        private static T Instance<T>(T1020_ObjectTile _tile) where T : T2020_ObjectTileInstance =>
            M1010_ObjectTileInstances.instance.GetObjectInstances(_tile).OfType<T>().Single();

        private static T2021_MeterTileInstance Meter(T1021_MeterTile _tile) => M1010_ObjectTileInstances.instance.GetMeterTileInstances(_tile).Single();

        /// <summary>
        /// The tile assets the scene was built from, so tests can compare tiles by reference with
        /// Assert.Same.
        /// </summary>
        private static ExampleScenes.TileSet Tiles => ExampleScenes.Tiles;

        [Fact]
        public void APathBetweenAnAllowedPairBecomesACorrectConnection()
        {
            StartStage1();
            var shown = new List<C2010_Connection>();
            E1010_Events.OnNewConnection.Register(shown.Add);

            // One click on the cell between SMGW and EMT suffices here; the three seconds let the
            // link become ready and encrypted before the checks.
            TestWorld.Run("click 4 4", "wait 3");

            C2010_Connection link = Link(Tiles.SMGW, Tiles.EMT);
            // Being correct and ready is not enough; the link must also be encrypted.
            Assert.True(link.IsCorrectAndReady() && link.isEncrypted);
            // The completed WAN link shows the first WAN tile variant on its cell.
            Assert.Same(Tiles.WAN[0], TileAt(4, 4));
            // Both OnNewConnection and OnConnectionCreated must fire exactly once, and for this
            // same link.
            Assert.Equal(new[] { link }, shown);
            Assert.Equal(new[] { link }, created);
            // The two ends list each other in connectedTiles, so the join is checked in both
            // directions.
            Assert.Contains(link.TargetObject, link.StartObject.connectedTiles);
            Assert.Contains(link.StartObject, link.TargetObject.connectedTiles);
        }

        [Fact]
        public void WrongPairsWrongNetworksAndUnconfiguredLinksShowTheirErrors()
        {
            StartStage1();
            // The error pop-ups are read from the one manager in the scene.
            var errors = Object.FindObjectOfType<ER1010_ErrorPopUpManager>();

            // Meter and gas meter are not an allowed pair: a link is still made, but it is not
            // correct and the wrong-connection pop-up shows.
            TestWorld.Run("click 2 1", "click 3 1");
            Assert.True(errors.WrongConnectionPopUp.isShowing);
            Assert.False(Link(Tiles.Meter, Tiles.GasMeter).IsCorrect());

            // Joining SMGW and end consumer before the SMGW is configured shows the no-config
            // pop-up, and the cell keeps HAN variant 2; once configured, the same cell shows
            // variant 0.
            TestWorld.Run("click 6 3", "wait 1");
            Assert.True(errors.NoConfigPopUp.isShowing);
            Assert.Same(Tiles.HAN[2], TileAt(6, 3));

            // The EMT's path runs through the SMGW's HAN port: the right pair on the wrong network.
            TestWorld.Run("click 6 4", "click 5 5", "wait 1");
            // The right pair on the wrong network fails IsConnectedToCorrectExtenstion and marks
            // the cell with the error tile.
            Assert.True(errors.WrongNetworkPopUp.isShowing);
            Assert.False(Link(Tiles.EMT, Tiles.SMGW).IsConnectedToCorrectExtenstion());
            Assert.Same(Tiles.ConnectionError, TileAt(5, 5));
        }

        [Fact]
        public void ThePathSearchJoinsExtensionsOfItsNetworkAtTheEnds()
        {
            StartStage1();

            // A single click is enough because the search joins an extension cell of the network
            // at the SMGW end.
            TestWorld.Run("click 6 3");

            C2010_Connection link = Link(Tiles.SMGW, Tiles.EndConsumer);
            // The complete path starts with the joined extension cell 5 3, while the changeable
            // path holds only the clicked cell 6 3.
            Assert.Equal(new[] { new Vector3Int(5, 3, 0), new Vector3Int(6, 3, 0) }, link.GetCompletePath());
            Assert.Equal(new[] { new Vector3Int(6, 3, 0) }, link.GetChangeablePath());
            Assert.True(link.IsCorrect());
        }

        [Fact]
        public void EachOfTheSixHexNeighboursIsFoundOnce()
        {
            // A 5 by 5 block around 2 2 contains every hex neighbour of the centre, whichever way
            // its rows are offset.
            var cells = new List<Vector3Int>();
            for (int x = 0; x < 5; x++)
                for (int y = 0; y < 5; y++) cells.Add(new Vector3Int(x, y, 0));

            List<Vector3Int> found = U1000_TilemapUtilities.FindAdjacentTiles(new Vector3Int(2, 2, 0), cells);
            // Six distinct cells and six cells in all together mean no neighbour is reported
            // twice.
            Assert.Equal(6, found.Distinct().Count());
            Assert.Equal(6, found.Count);
        }

        [Fact]
        public void ASecondChainBetweenTheSamePairIsLeftUnusedAndCleared()
        {
            StartStage1();
            // These cells are laid while the direct 4 4 link stands, so they form further chains
            // that no link uses yet.
            TestWorld.Run("click 4 4", "wait 3", "click 5 4", "click 3 3", "click 3 4", "click 3 5", "wait 1");

            // With the first link removed, two chains join SMGW and EMT: the shorter one links them.
            TestWorld.Run("click 4 4", "wait 3");

            // The link keeps only 5 4 as its changeable path, and the cell 3 4 of the unused chain
            // is cleared to null.
            Assert.Equal(new[] { new Vector3Int(5, 4, 0) }, Link(Tiles.SMGW, Tiles.EMT).GetChangeablePath());
            Assert.Null(TileAt(3, 4));
        }

        [Fact]
        public void TheConnectionIDDoesNotDependOnTheOrderOfItsEnds()
        {
            // Partners at three different offsets from the fixed end check that swapping the ends
            // gives the same ID.
            var a = new Vector3Int(4, 3, 0);
            foreach (var b in new[] { new Vector3Int(4, 5, 0), new Vector3Int(1, 5, 0), new Vector3Int(7, 1, 0) })
                Assert.Equal(C2010_Connection.GetConnectionID(a, b), C2010_Connection.GetConnectionID(b, a));
        }

        [Fact]
        public void ClickingAConnectionTileRemovesItsConnectionUnlessCorrectAndImmutable()
        {
            StartStage1();
            // The last click, on 3 1, hits a tile of the wrong meter to gas meter link and removes
            // it: no connection remains, 3 1 is cleared, and 2 1 keeps the plain Connection tile.
            TestWorld.Run("click 2 1", "click 3 1", "wait 1", "click 3 1");

            Assert.Empty(C1010_ConnectionManager.instance.GetConnections());
            Assert.Null(TileAt(3, 1));
            Assert.Same(Tiles.Connection, TileAt(2, 1));

            // The handshake keeps the new SMGW–GWA link immutable.
            TestWorld.Run("click 3 3", "click 3 4", "click 2 5", "click 3 4");
            // The last click on 3 4 lands during the handshake, so the immutable link and its tile
            // stay.
            Assert.True(Link(Tiles.SMGW, Tiles.GWA).isImmutable);
            Assert.NotNull(TileAt(3, 4));
        }

        [Fact]
        public void TheTLSHandshakeRunsItsPopUpsPackagesAndLine()
        {
            StartStage1();
            // Collects the line of every tutorial pop-up text; lines may be null, which the later
            // filter allows for.
            var popUps = new List<string>();
            E1010_Events.ShowMapTutorialPopUp.Register(p => popUps.Add(p.i18n_text.line));
            var authenticated = new List<Vector3>();
            E1010_Events.OnNewSuccessfulAuthentication.Register(authenticated.Add);

            // Six seconds in, the handshake is under way: a line with points is drawn and the
            // start key container is shown.
            TestWorld.Run("click 3 3", "click 3 4", "click 2 5", "wait 6");
            C2010_Connection link = Link(Tiles.SMGW, Tiles.GWA);
            // With no LineRenderer, ?. yields null and null > 0 is false, so such objects are
            // simply skipped.
            Assert.Contains(EngineHost.AllGameObjects(), g => g.activeInHierarchy && g.GetComponent<LineRenderer>()?.positionCount > 0);
            Assert.True(link.connectionKeyStart.ctn_KeyContainer.activeSelf);

            // After 25 more seconds only the tls pop-ups are compared, in order; p?.StartsWith
            // keeps null lines out.
            TestWorld.Run("wait 25");
            Assert.Equal(new[] { "tlsStart", "tlsCheckCertificate", "tlsGenerateMasterKey", "tlsComplete" }, popUps.Where(p => p?.StartsWith("tls") == true));
            // Exactly one authentication is reported, at the target end's world position.
            Assert.Equal(new[] { link.GetTargetPosWorld() }, authenticated);
            Assert.Equal(new[] { link }, created);
            // When the handshake ends the link is encrypted, no longer immutable, its lock
            // animator is in anim_Unlock and the cell shows WAN variant 0.
            Assert.True(link.isEncrypted && !link.isImmutable);
            Assert.Equal("anim_Unlock", link.connectionSecurityStart.anim_lockAnimator.currentStateName);
            Assert.Same(Tiles.WAN[0], TileAt(3, 4));
        }

        [Fact]
        public void TheOneWayPairingRunsItsDialogSteps()
        {
            StartStage1();
            // Counts OnStartEncryption so the test can prove the pairing starts encryption once.
            var started = 0;
            E1010_Events.OnStartEncryption.Register(() => started++);

            // The output of each Run is kept so the test can later prove that no press missed its
            // UI element.
            string output = TestWorld.Run("click 4 2", "wait 6", "press btn_StartPairing");
            C2010_Connection link = Link(Tiles.GasMeter, Tiles.SMGW);
            Assert.Equal(1, started);
            // While the pairing dialog runs, the link is immutable and carries a package.
            Assert.True(link.isImmutable && link.currentPackage != null);

            // The remaining dialog steps with waits between them; the outputs of both runs are
            // checked together.
            output += TestWorld.Run("press btn_StartEncrypt", "wait 4", "press btn_DonePairing", "wait 2");
            Assert.DoesNotContain("no active UI element", output);
            Assert.Equal(new[] { link }, created);
            Assert.True(link.isEncrypted && !link.isImmutable);
            // Pairing registers the gas meter's instance among the values of the SMGW's
            // connectedMeters.
            Assert.True(Instance<T2022_SMGWTileInstance>(Tiles.SMGW).connectedMeters.ContainsValue(Meter(Tiles.GasMeter)));

            // Joined again, the pairing is skipped and the link is reported created once.
            TestWorld.Run("click 4 2", "click 4 2", "wait 3");
            // Two clicks on 4 2 remove and rejoin the link; created then holds the first link and
            // whichever link now joins the pair, so the rejoined link is announced once.
            Assert.Equal(new[] { link, Link(Tiles.GasMeter, Tiles.SMGW) }, created);
        }

        [Fact]
        public void ConnectionsAlreadyOnTheMapAreEncryptedAtOnce()
        {
            TestWorld.Start();
            // Stage 4 loads with links already placed, and StartStage1 is not used, so created
            // stays empty and unchecked.
            TestWorld.Run("press Stage4Button");

            C2010_Connection link = Link(Tiles.SMGW, Tiles.EMT);
            Assert.True(link.IsCorrectAndReady() && link.isEncrypted);
            // A lock icon exists for a link that was encrypted at load.
            Assert.NotNull(link.connectionSecurityStart);
            Assert.Contains(link.TargetObject, link.StartObject.connectedTiles);
        }

        [Fact]
        public void AStageWithoutAnObjectMapStillFinishesItsInit()
        {
            StartStage1();
            // With the current sub-tilemap disabled, initialising the existing paths must still
            // finish the stage init.
            M2010_TilemapKeeper.instance.GetCurrentSubTilemap().enabled = false;
            var done = 0;
            // Registered after the stage has loaded, so only the manual InitExistingPaths call
            // below can raise the count.
            E1010_Events.OnStageInitDone.Register(() => done++);

            E1010_Events.InitExistingPaths.Invoke();

            Assert.Equal(1, done);
        }

        [Fact]
        public void TheEMTConfigurationHandsOnToTheGWAConfigurationWhichActivatesTheControlBoxes()
        {
            StartStage1();
            // The first three clicks and 30 seconds complete the SMGW to GWA handshake; the cells
            // 2 6, 3 6 and 4 6 then join GWA and EMT.
            TestWorld.Run("click 3 3", "click 3 4", "click 2 5", "wait 30", "click 2 6", "click 3 6", "click 4 6", "wait 3");
            C2010_Connection gwaEmt = Link(Tiles.GWA, Tiles.EMT);
            // Until its configuration is sent, the GWA to EMT link is not announced as created,
            // and the EMT app holds its ID as the configuration in progress.
            Assert.DoesNotContain(gwaEmt, created);
            Assert.Equal(gwaEmt.ConnectionID, Object.FindObjectOfType<APP3040_EMTAppModel>().currentConfigConnectionID);

            // Sending the EMT configuration announces the link, gives the EMT a send contract and
            // passes the SMGW to GWA link's ID on to the GWA app.
            TestWorld.Run("press EMTSendConfigButton", "wait 3");
            Assert.Contains(gwaEmt, created);
            Assert.True(Instance<T2023_EMTTileInstance>(Tiles.EMT).HasSendContract);
            Assert.Equal(Link(Tiles.SMGW, Tiles.GWA).ConnectionID, Object.FindObjectOfType<APP2020_GwaAppModel>().currentConfigConnectionID);

            // Sending the GWA configuration configures the SMGW, activates the PV control box and
            // clears the decoration at 1 3.
            TestWorld.Run("press GWASendButton", "wait 3");
            Assert.True(Instance<T2022_SMGWTileInstance>(Tiles.SMGW).isConfigurated);
            Assert.True(Instance<T2026_ControlBoxInstance>(Tiles.ControlBoxPV).IsActive);
            Assert.Null(M2010_TilemapKeeper.instance.GetDecorationTilemap().GetTile(new Vector3Int(1, 3, 0)));

            // The SMGW's home links need no encryption: configured, they complete at once.
            TestWorld.Run("click 6 3", "wait 2");
            C2010_Connection home = Link(Tiles.SMGW, Tiles.EndConsumer);
            Assert.True(home.IsCorrectAndReady());
            Assert.Contains(home, created);
            // Configured, the home link shows HAN variant 0, where the unconfigured one in the
            // error test showed variant 2.
            Assert.Same(Tiles.HAN[0], TileAt(6, 3));
        }

        [Fact]
        public void ASecondConfigurationSentWhileAPackageIsUnderwayLocksNoLink()
        {
            StartStage1();
            // The same setup as above, but only 0.3 seconds after the GWA send, so the
            // configuration package is still under way.
            TestWorld.Run("click 3 3", "click 3 4", "click 2 5", "wait 30", "click 2 6", "click 3 6", "click 4 6", "wait 3",
                "press EMTSendConfigButton", "wait 3", "press GWASendButton", "wait 0.3");
            C2010_Connection gwaEmt = Link(Tiles.GWA, Tiles.EMT);

            // A second send while that package travels must leave the link unlocked after five
            // seconds, and the SMGW stays configured.
            E1010_Events.SendGWAConfiguration.Invoke(gwaEmt);
            TestWorld.Run("wait 5");

            Assert.False(gwaEmt.isImmutable);
            Assert.True(Instance<T2022_SMGWTileInstance>(Tiles.SMGW).isConfigurated);
        }

        [Fact]
        public void AnEMTConfigurationWithoutAStoredSMGWLinkShowsNoGWAConfiguration()
        {
            StartStage1();
            var gwaConfigurations = new List<C2010_Connection>();
            E1010_Events.ShowGWAConfiguration.Register(gwaConfigurations.Add);

            // Only GWA and EMT are joined; no SMGW to GWA link exists when the EMT configuration
            // is sent.
            TestWorld.Run("click 2 6", "click 3 6", "click 4 6", "wait 3", "press EMTSendConfigButton", "wait 3");

            Assert.Contains(Link(Tiles.GWA, Tiles.EMT), created);
            Assert.Empty(gwaConfigurations);
        }

        [Fact]
        public void ALineOpenedBeforeItsLinkIsReadyFinishesAndIsDrawnOnceTheLinkIsReady()
        {
            StartStage1();
            // The home link exists but is not ready, as the SMGW is still unconfigured.
            TestWorld.Run("click 6 3", "wait 2");
            C2010_Connection home = Link(Tiles.SMGW, Tiles.EndConsumer);
            int done = 0;

            // Open on a link that is not ready runs its callback at once, so done is 1 without any
            // wait.
            home.Open(_ => done++);
            Assert.Equal(1, done);

            // Once the full configuration has made the link ready, a second Open finishes within
            // three seconds, and exactly one line is drawn.
            TestWorld.Run("click 3 3", "click 3 4", "click 2 5", "wait 30", "click 2 6", "click 3 6", "click 4 6", "wait 3",
                "press EMTSendConfigButton", "wait 3", "press GWASendButton", "wait 3");
            home.Open(_ => done++);
            TestWorld.Run("wait 3");
            Assert.Equal(2, done);
            Assert.Equal(1, EngineHost.AllGameObjects().Count(g => g.activeInHierarchy && g.GetComponent<LineRenderer>()?.positionCount > 0));
        }

        [Fact]
        public void MeterReadingsTravelOnTheClockToTheSMGWAndOnToTheEMT()
        {
            StartStage1();
            // Joins EMT, then runs the gas meter pairing, so readings have a path from meter
            // through SMGW to EMT.
            TestWorld.Run("click 4 4", "click 4 2", "wait 6", "press btn_StartPairing", "press btn_StartEncrypt", "wait 4", "press btn_DonePairing");

            // Fourteen seconds of clock time let readings be sent and forwarded.
            TestWorld.Run("wait 14");

            // The SMGW's newest short-log entry comes from the gas meter, and the EMT log holds a
            // record from that same meter instance.
            C3065_RegularMeterPackageData reading = Instance<T2022_SMGWTileInstance>(Tiles.SMGW).GetShortLog().First();
            Assert.Same(Meter(Tiles.GasMeter), reading.meterTileInstance);
            Assert.Contains(Instance<T20231_EMTStage1to5TileInstance>(Tiles.EMT).GetRegularLogData(), d => d.meterTileInstance == reading.meterTileInstance);
        }

        [Fact]
        public void TheSMGWStillForwardsAfterMeterPackagesOverlappedOnAFastClock()
        {
            StartStage1();
            TestWorld.Run("click 4 4", "click 4 2", "wait 6", "press btn_StartPairing", "press btn_StartEncrypt", "wait 4", "press btn_DonePairing", "wait 1");
            var clock = Object.FindObjectOfType<TS1020_TimeSystemModel>();

            // At speed 10 for three seconds meter packages overlap; back at speed 1 the EMT log
            // count is taken as a baseline, which must grow within 14 more seconds.
            clock.gameSpeed = 10;
            TestWorld.Run("wait 3");
            clock.gameSpeed = 1;
            int forwarded = Instance<T20231_EMTStage1to5TileInstance>(Tiles.EMT).GetRegularLogData().Count;
            TestWorld.Run("wait 14");

            Assert.True(Instance<T20231_EMTStage1to5TileInstance>(Tiles.EMT).GetRegularLogData().Count > forwarded);
        }

        [Fact]
        public void TheSMGWStillForwardsInTheNextStageAfterAStageChangeDuringADispatch()
        {
            StartStage1();
            TestWorld.Run("click 4 4", "click 4 2", "wait 6", "press btn_StartPairing", "press btn_StartEncrypt", "wait 4", "press btn_DonePairing");
            while (!Link(Tiles.GasMeter, Tiles.SMGW).ActivePackages.Any()) TestWorld.Run("wait 0.1");

            // The stage is skipped while a package is on the gas meter link; in the next stage the
            // same clicks rejoin the meters, and 30 seconds must bring readings to the EMT.
            TestWorld.Run("press SkipStageButton", "wait 1", "click 4 4", "click 4 2", "wait 30");

            Assert.NotEmpty(Instance<T20231_EMTStage1to5TileInstance>(Tiles.EMT).GetRegularLogData());
        }

        [Fact]
        public void TheClockTicksAtTheSpeedsOfTheSettingsPausesAndResets()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage6Button", "wait 3");
            // Stage 6's clock is compared with a fixed time after three seconds of play.
            Assert.Equal(new System.DateTime(2024, 1, 1, 11, 0, 0), TS1020_TimeSystemModel.GetUnifiedDateTime());

            TestWorld.Run("press RestartButton", "press Stage1Button");
            // Six seconds per month: 73 seconds cover twelve month changes (72 seconds) and
            // exactly one year change, with a second to spare.
            G3020_SettingsManager.GetSettings().secondsPerMonth.SetWithoutSave(6);
            var months = new List<System.DateTime>();
            var years = new List<System.DateTime>();
            E1010_Events.NewMonth.Register(months.Add);
            E1010_Events.NewYear.Register(years.Add);
            var board = Object.FindObjectOfType<MapPlayBoard>();

            TestWorld.Run("wait 73");
            Assert.Equal(12, months.Count);
            Assert.Equal(2025, years.Single().Year);
            // The tick counts are given as ranges; for example 720 minute ticks allow 47 to 49
            // quarter ticks, and about 12 hours of clock time gives 11 or 12 hour ticks.
            Assert.InRange(board.ticks["minute"], 600, 730);
            Assert.InRange(board.ticks["quarter"], board.ticks["minute"] / 15 - 1, board.ticks["minute"] / 15 + 1);
            Assert.InRange(board.ticks["hour"], 11, 12);

            // Skipping the stage resets the clock to within five minutes after the starting time
            // checked above.
            TestWorld.Run("press SkipStageButton");
            Assert.True(TS1020_TimeSystemModel.GetUnifiedDateTime() < new System.DateTime(2024, 1, 1, 11, 5, 0));
        }

        [Fact]
        public void MetersCountByDayAndNightTariffPVByDaylightAndTheChargerByItsValue()
        {
            // Night in stage 5: the night tariff, no PV.
            AppsTests.ConfiguredStage5();
            // At night only the side tariff counts.
            Assert.Equal(0, Meter(Tiles.Meter).currentMinuteMeterUsage.MainTarifMeterReading);
            Assert.True(Meter(Tiles.Meter).currentMinuteMeterUsage.SideTarifMeterReading > 0);

            // PV on and the charger at 3, sent from the EMT's control view to both control boxes.
            TestWorld.Run("press EMTControlButton", "wait 3", "press PVToggle", "press ChargerPlusButton", "press ChargerPlusButton",
                "press ChargerPlusButton", "press SendControlButton", "wait 5");
            // Three presses set the charger to 3; at night its per-minute usage is 3 × 1440 ×
            // night share / 480, so a night share of 0.5 gives 4.5, compared to four decimals.
            float night = Tiles.ChargerMeter.UsageNightPercentage;
            Assert.Equal(3 * 1440 * night / 480, Meter(Tiles.ChargerMeter).currentMinuteMeterUsage.TotalMeterReading, 4);
            // At night the PV meter counts nothing.
            Assert.Equal(0, Meter(Tiles.PVMeter).currentMinuteMeterUsage.TotalMeterReading);

            // Morning: the day tariff (from 6:00) and PV by daylight.
            while (TS1020_TimeSystemModel.GetUnifiedDateTime().Hour < 7) TestWorld.Run("wait 1");
            // In the morning only the main tariff counts, and the charger uses the day share over
            // 960 minutes: 3 × 1440 × 0.5 / 960 = 2.25 for a night share of 0.5.
            Assert.True(Meter(Tiles.Meter).currentMinuteMeterUsage.MainTarifMeterReading > 0);
            Assert.Equal(0, Meter(Tiles.Meter).currentMinuteMeterUsage.SideTarifMeterReading);
            Assert.Equal(3 * 1440 * (1 - night) / 960, Meter(Tiles.ChargerMeter).currentMinuteMeterUsage.TotalMeterReading, 4);
            // PV is checked as rising by comparing two readings one second apart.
            double reading = Meter(Tiles.PVMeter).currentMinuteMeterReading.TotalMeterReading;
            TestWorld.Run("wait 1");
            Assert.True(Meter(Tiles.PVMeter).currentMinuteMeterReading.TotalMeterReading > reading);
        }

        [Fact]
        public void TheNightTariffStartsAt22()
        {
            StartStage1();
            while (TS1020_TimeSystemModel.GetUnifiedDateTime().Hour < 22) TestWorld.Run("wait 1");
            // One second past the first 22 o'clock reading, the hour is still 22, so the check
            // falls in the first night hour.
            TestWorld.Run("wait 1");

            Assert.Equal(22, TS1020_TimeSystemModel.GetUnifiedDateTime().Hour);
            Assert.Equal(0, Meter(Tiles.Meter).currentMinuteMeterUsage.MainTarifMeterReading);
            Assert.True(Meter(Tiles.Meter).currentMinuteMeterUsage.SideTarifMeterReading > 0);
        }

        [Fact]
        public void AWorldPointMapsOntoAPortraitCanvas()
        {
            StartStage1();
            // Sets a 1080 × 1920 portrait screen, and takes the viewport's top-right corner at
            // depth 10 in world space.
            Screen.width = 1080;
            Screen.height = 1920;
            Vector3 corner = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 10));

            Vector2 canvas = M2030_TilemapScreenSpaceTranslator.instance.WorldToCanvas(corner);

            // The expected numbers are x = 1080 × 1080 / 1920 / 2 = 303.75 and y = 540, half of
            // 1080, to two decimals.
            Assert.Equal(1080 * 1080 / 1920f / 2, canvas.x, 2);
            Assert.Equal(540, canvas.y, 2);
        }

        [Fact]
        public void ADuplicateSingletonDestroysItselfAndLeavesTheLiveOne()
        {
            StartStage1();
            // The live singletons are kept before the copies are built.
            var instances = M1010_ObjectTileInstances.instance;
            var translator = M2030_TilemapScreenSpaceTranslator.instance;
            // Builds a second copy of each of these components; the checks below expect every copy
            // to give way to the live one.
            EngineHost.Build(() =>
            {
                new GameObject("KeeperCopy").AddComponent<M2010_TilemapKeeper>();
                new GameObject("TranslatorCopy").AddComponent<M2030_TilemapScreenSpaceTranslator>();
                Object.Instantiate(instances.gameObject);
                new GameObject("ManagerCopy").AddComponent<C1010_ConnectionManager>();
                new GameObject("SenderCopy").AddComponent<C3050_DataPackageSender>();
                new GameObject("PackageAnimationCopy").AddComponent<C3030_DataPackageAnimationManager>();
            });

            // Clicks still lay tiles after the copies appeared, and the show dump lists the
            // connection tile at 2 1.
            Assert.Contains("2,1 Connection=tile_Connection", TestWorld.Run("wait 1", "click 2 1", "show"));
            TestWorld.Run("click 4 4", "wait 3");
            Assert.True(Link(Tiles.SMGW, Tiles.EMT).IsCorrectAndReady());
            Assert.NotNull(C3050_DataPackageSender.instance);
            Assert.NotNull(C3030_DataPackageAnimationManager.instance);
            // The live instances are still those kept before the copies were built.
            Assert.Same(instances, M1010_ObjectTileInstances.instance);
            Assert.Same(translator, M2030_TilemapScreenSpaceTranslator.instance);
        }

        [Fact]
        public void InstancesDroppedOnAStageChangeTakeNoMoreConfigurationEvents()
        {
            StartStage1();
            // The control box instance of the first stage is kept before the stage changes.
            var old = Instance<T2026_ControlBoxInstance>(Tiles.ControlBoxPV);

            TestWorld.Run("press SkipStageButton");
            // OnSMGWConfigurated is raised after the stage change, so only current instances
            // should react.
            E1010_Events.OnSMGWConfigurated.Invoke();

            Assert.NotSame(old, Instance<T2026_ControlBoxInstance>(Tiles.ControlBoxPV));
            // A new instance replaced the old one, and the dropped one stays inactive despite the
            // event.
            Assert.False(old.IsActive);
        }

        [Fact]
        public void ALockIconPrefabWithoutItsComponentMakesNoIcon()
        {
            StartStage1();
            // The EMT's lock icon prefab is replaced by one without the icon component.
            Tiles.EMT.connectionSecurityPrefab = EngineHost.MakePrefab("PlainIcon");

            TestWorld.Run("click 4 4", "wait 3");

            // The link still completes and is announced once, with no target lock icon and no
            // exception.
            C2010_Connection link = Link(Tiles.SMGW, Tiles.EMT);
            Assert.Null(link.connectionSecurityTarget);
            Assert.Equal(new[] { link }, created);
            Assert.Null(EngineHost.LastException);
        }
    }
}
