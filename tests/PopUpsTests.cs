/*
 * Plays the example's main scene through TestWorld scripts and checks the UI around the map:
 * object text boxes, tutorial boxes and where they sit, idle reminders and restarts, missions,
 * scores and the flow between stages. Tests read the UI mainly from the text dump that the show
 * command returns and through Active, which looks for an active object by name. Mission state is
 * read from the mission manager's Missions by name. The three static scripts are reused click
 * sequences that build the meter, EMT and gas meter links, each followed by waits so that the link
 * has finished before the next step.
 */
using System.Linq;
using BRIRENIX;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Pop-ups, tutorials, missions, score and stages in the example's main scene.
    public class PopUpsTests
    {
        // The meter cell's neighbours towards the SMGW (an LMN), and the cell joining SMGW and EMT (a WAN).
        private static readonly string[] ConnectMeter = { "click 2 2", "click 3 2", "click 4 2", "wait 40" };
        /// <summary>
        /// Forty seconds run past the link's completion, so later checks see its results.
        /// </summary>
        private static readonly string[] ConnectEMT = { "click 4 4", "wait 40" };
        // The gas meter is wireless: one cell, then the one-way pairing dialogs.
        private static readonly string[] ConnectGasMeter = { "click 5 2", "wait 8", "press btn_StartPairing", "wait 10", "press btn_StartEncrypt", "wait 10", "press btn_DonePairing", "wait 10" };

        /// <summary>
        /// Reads a mission's done flag by its name.
        /// </summary>
        private static bool Done(string _mission) => MI1010_MissionManager.Missions[_mission];
        /// <summary>
        /// True if any object with that name is active in the hierarchy; inactive objects of the
        /// same name are ignored.
        /// </summary>
        private static bool Active(string _name) => EngineHost.AllGameObjects().Any(g => g.name == _name && g.activeInHierarchy);
        private static Vector3Int Cell(int _x, int _y) => new Vector3Int(_x, _y, 0);
        /// <summary>
        /// First throws if no object has that name, which fails the test.
        /// </summary>
        private static UnityEngine.UI.Toggle Toggle(string _name) => EngineHost.AllGameObjects().First(g => g.name == _name).GetComponent<UnityEngine.UI.Toggle>();

        [Fact]
        public void AClickOnAnObjectOpensItsFilledTextBoxBesideTheOthersAndASecondClickClosesIt()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage2Button");

            // Opens the meter, the gas meter and the SMGW boxes one after the other, then dumps
            // the UI.
            string shown = TestWorld.Run("click 1 1", "click 4 1", "click 4 3", "show");

            Assert.Contains("text MeterPopUpReading: Zählerstand: 3500 kWh", shown);
            Assert.Contains("text MeterPopUpReading: Zählerstand: 12000 m³", shown);
            Assert.Contains("text SMGWPopUpFirmware: 1.0.0", shown);
            // The gas meter's box overlaps the meter's first choice, so it takes the next free bubble.
            Assert.Contains("text MeterPopUpBubble5: bubble 5", shown);
            // The gas meter's box sits in bubble 7 of its own.
            Assert.Contains("text MeterPopUpBubble7: bubble 7", shown);

            // A second click on the meter closes only its box; the gas meter's box stays open.
            shown = TestWorld.Run("click 1 1", "show");
            Assert.DoesNotContain("3500 kWh", shown);
            Assert.Contains("12000 m³", shown);
        }

        [Fact]
        public void ATutorialOpeningAnEmptyCellOpensNothing_ObjectsStillOpen()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage2Button");

            // Opens the empty cell 0 0 through the tutorial event; no box appears, and a later
            // click on the meter still opens its filled box.
            E1010_Events.OnOpenObjectAtWorldSpace.Invoke(M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(Cell(0, 0)));

            Assert.Contains("text MeterPopUpReading: Zählerstand: 3500 kWh", TestWorld.Run("click 1 1", "show"));
        }

        [Fact]
        public void TheStageIntroStartsTheLevelWithBlinkingTilesATaskBoxAndNoHintWithoutAPath()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage2Button");
            // Before the intro is started, the stage shows its intro text and no blink decoration.
            Assert.Contains("text Stage2IntroText", TestWorld.Run("show"));
            Assert.False(M2010_TilemapKeeper.instance.GetDecorationTilemap().HasTile(Cell(2, 2)));

            // Starting the intro marks the cells 2 2 and 4 2 with blink decorations, fills the
            // task box and makes the legend button blink.
            string shown = TestWorld.Run("press Stage2IntroStart", "wait 1", "show");

            Assert.Contains("2,2 Base=tile_Empty Decoration=tile_Blink", shown);
            Assert.Contains("4,2 Base=tile_Empty Decoration=tile_Blink", shown);
            Assert.Contains("text TutorialBoxText: Verbinde den Zähler mit dem Gateway.", shown);
            Assert.Contains("text LegendButtonBlink: !", shown);
            // The path hint finds no route over the empty connection map and shows nothing.
            TestWorld.Run("wait 11");
            Assert.False(Active("ClickHint"));
            Assert.Null(EngineHost.LastException);
        }

        [Fact]
        public void Stage4OpensTheGatewayAtLevelStartAndHintsTheFirstCellOfThePathToIt()
        {
            TestWorld.Start();
            // Stage 4 opens the SMGW box at level start, but no hint is shown yet.
            TestWorld.Run("press Stage4Button", "press Stage4IntroStart", "wait 1");
            Assert.True(Active("SMGWPopUpDeviceID"));
            Assert.False(Active("ClickHint"));
            // The legend button blinks only up to stage 2.
            Assert.False(Active("LegendButtonBlink"));

            // After ten seconds the hint appears, at the canvas position of cell 2 4 computed for
            // a 1920 × 1080 reference size.
            TestWorld.Run("wait 10");

            Assert.True(Active("ClickHint"));
            var hint = (RectTransform)EngineHost.AllGameObjects().First(g => g.name == "ClickHint").transform;
            Vector2 expected = U1000_TilemapUtilities.CalculateTileCanvasPosition(Cell(2, 4), M2010_TilemapKeeper.GetPositionTilemap(), new Vector2(1920, 1080));
            Assert.Equal(expected, hint.anchoredPosition);
        }

        [Fact]
        public void ATutorialBoxWhoseUpperSideTheScorePanelCoversOpensToTheRightWithItsTailTowardsTheCell()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage4Button", "press Stage4IntroStart", "wait 1");

            // The score panel covers the box's upper side, so it opens to the right and its tail
            // points left.
            string shown = TestWorld.Run("show");
            Assert.Contains("text TutorialBoxText: Verbinde den Gateway-Administrator mit dem Gateway.", shown);
            Assert.Contains("text TutorialBoxTailLeft: <", shown);
            Assert.DoesNotContain("TutorialBoxTailBelow", shown);
            var box = (RectTransform)EngineHost.AllGameObjects().First(g => g.name == "TutorialBox(Clone)").transform;
            var corners = new Vector3[4];
            // GetWorldCorners returns bottom-left first, so corners[0].x is the box's left edge,
            // which must match the world x of cell 1 5 to three decimals.
            box.GetWorldCorners(corners);
            Assert.Equal(M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(Cell(1, 5)).x, corners[0].x, 3);
        }

        [Fact]
        public void ATutorialBoxTakesTheSideAGoneObstacleFrees_ReordersToTheNextSide_AndKeepsASideForcedWhileDisabled()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage4Button", "press Stage4IntroStart", "wait 1");
            var box = EngineHost.AllGameObjects().First(g => g.name == "TutorialBox(Clone)");
            var orientator = box.GetComponent<P1021_TextBoxOrientator>();

            // Destroying the score panel frees the upper side, and one second later the box sits
            // below its cell.
            Object.Destroy(EngineHost.AllGameObjects().First(g => g.name == "Score"));
            Assert.Contains("text TutorialBoxTailBelow: v", TestWorld.Run("wait 1", "show"));
            // Reorder moves the box on to the next side, giving the left tail again.
            orientator.Reorder();
            Assert.Contains("text TutorialBoxTailLeft: <", TestWorld.Run("show"));

            // The position forced while the orientator is enabled must hold after forcing the same
            // side while disabled and enabling it again.
            orientator.ForceOrientation(P1021_Orientation.Left);
            Vector3 left = box.transform.position;
            orientator.enabled = false;
            orientator.ForceOrientation(P1021_Orientation.Left);
            orientator.enabled = true;
            Assert.Equal(left, box.transform.position);
        }

        [Fact]
        public void AfterIdleTimeAReminderThenTheTimeOutCountdownThenARestart_AClickResetsTheTimer()
        {
            TestWorld.Start();
            // Thirty-one idle seconds bring the reminder of the current task.
            TestWorld.Run("press Stage3Button", "wait 31");
            Assert.Contains("text ActionRecallText: Öffne die App des Energiemanagements.", TestWorld.Run("show"));

            // At 151 idle seconds the countdown reads 29; pressing continue hides it.
            Assert.Contains("text NoActionTimeOutSeconds: 29", TestWorld.Run("wait 120", "show"));
            TestWorld.Run("press NoActionTimeOutContinue", "wait 1");
            Assert.False(Active("NoActionTimeOutText"));

            // A click between two 140-second stretches resets the timer, so neither stretch
            // reaches the countdown.
            TestWorld.Run("wait 140", "click 0 0", "wait 140");
            Assert.False(Active("NoActionTimeOutText"));

            // Forty-one more seconds make 181 since the click, and the restart shows the stage
            // menu.
            TestWorld.Run("wait 41");
            Assert.True(Active("Stage1Button"));
        }

        [Fact]
        public void AnIdleTimerKeptThroughItsRestartCountsAfreshAndTakesInputAgain()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage3Button");
            // The timer is kept across the restart that the 181 seconds trigger.
            EngineHost.Build(() => Object.DontDestroyOnLoad(new GameObject("KeptTimer").AddComponent<TS2010_NoActionTimer>().gameObject));
            TestWorld.Run("wait 181");
            int restarts = 0;
            E1010_Events.OnRestart.Register(() => restarts++);

            // A click inside 200 seconds keeps the kept timer from raising another restart.
            TestWorld.Run("wait 100", "click 0 0", "wait 100");

            Assert.Equal(0, restarts);
        }

        [Fact]
        public void AConnectionAccomplishesItsMissionInTheLogTheNoticeAndTheMissionScore()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage3Button", "press Stage3IntroStart");
            Assert.False(Done("ConnectEMT"));
            // Three of the seven missions are done at stage 3's start: 3 / 7 = 42.857143 percent.
            Assert.Contains("text MissionScorePercent: 42.857143%", TestWorld.Run("show"));

            // Joining SMGW and EMT marks ConnectEMT done and shows its notice.
            TestWorld.Run("click 4 4", "wait 3");
            Assert.True(Done("ConnectEMT"));
            Assert.Contains("text MissionNoticeText: Gateway mit dem Energiemanagement verbinden", TestWorld.Run("show"));

            // The log ticks ConnectEMT, lists no later-stage mission, and the score rises to 4 / 7
            // = 57.14286 percent.
            string shown = TestWorld.Run("wait 5", "press MissionLogToggle", "show");
            Assert.Contains("text MissionCheckConnectEMT: [x]", shown);
            Assert.DoesNotContain("MissionCheckConnectGWA", shown);
            Assert.Contains("text MissionScorePercent: 57.14286%", shown);
        }

        [Fact]
        public void AnEncryptedConnectionScoresASecurityPointWhosePopUpOpensFromItsButton()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage2Button", "press Stage2IntroStart");

            // Appending show to the meter script dumps the UI once the link has finished.
            string shown = TestWorld.Run(ConnectMeter.Append("show").ToArray());

            // One encrypted connection scores one sixth, shown as 16.666668 in float.
            Assert.Contains("text ScorePercent: 16.666668%", shown);
            Assert.Contains("text SecurityScoreBlink: !", shown);
            // Opening the security pop-up stops its blink; a second press closes it.
            shown = TestWorld.Run("press SecurityScoreButton", "show");
            Assert.Contains("text SecurityInfoText", shown);
            Assert.DoesNotContain("SecurityScoreBlink", shown);
            TestWorld.Run("press SecurityScoreButton", "wait 1");
            Assert.False(Active("SecurityInfoText"));
        }

        [Fact]
        public void TheLegendSlidesInAndOut()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage2Button");
            // The legend's resting position is kept to compare against after each slide.
            var legend = (RectTransform)EngineHost.AllGameObjects().First(g => g.name == "Legend").transform;
            Vector2 start = legend.anchoredPosition;

            // Each press moves the legend by 500 down or back, taking one second.
            TestWorld.Run("press LegendButton", "wait 1");
            Assert.Equal(start + new Vector2(0, -500), legend.anchoredPosition);
            TestWorld.Run("press LegendButton", "wait 1");
            Assert.Equal(start, legend.anchoredPosition);
        }

        [Fact]
        public void TheStageCompletePopUpStaysOnDeclineAndTheNextStageButtonLoadsTheNextStage()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage2Button", "press Stage2IntroStart");
            // The gas meter alone leaves stage 2 unfinished.
            TestWorld.Run(ConnectGasMeter);
            Assert.False(Active("Stage2CompleteText"));

            // With the meter also joined, the stage is complete and two missions show as done.
            TestWorld.Run(ConnectMeter);
            Assert.Contains("text Stage2Done: 2 done", TestWorld.Run("show"));
            Assert.True(Active("Stage2CompleteText"));

            // Staying keeps stage 2 and shows the next-stage button, which loads stage 3 and hides
            // itself.
            TestWorld.Run("press Stage2CompleteStay", "wait 1");
            Assert.False(Active("Stage2CompleteText"));
            Assert.True(Active("NextStageButton"));
            Assert.Equal(2, ST4100_StageManager.GetCurrentStage().stageNumber);

            Assert.Contains("text StageNumber: 3", TestWorld.Run("press NextStageButton", "show"));
            Assert.False(Active("NextStageButton"));
        }

        [Fact]
        public void Stage5IsWonBySendingControlSettings_LaterLeadsToTheSmartGridStage()
        {
            AppsTests.ConfiguredStage5();
            // Sending control settings with PV on wins stage 5.
            TestWorld.Run("press EMTControlButton", "wait 3", "press PVToggle", "press SendControlButton", "wait 5");
            Assert.True(Done("SendControlSettings"));
            Assert.True(Active("Stage5WonText"));

            // Choosing later leads to the smart grid pop-up, whose button loads stage 6.
            TestWorld.Run("press Stage5WonOk", "press Stage5CompleteLater");
            Assert.True(Active("ToSmartgridText"));
            TestWorld.Run("press ToSmartgridNextStage");
            Assert.Equal(6, ST4100_StageManager.GetCurrentStage().stageNumber);
        }

        [Fact]
        public void AMissionLogUpdateWhileTheStage5WinWaitsShowsTheFollowUpOnce()
        {
            AppsTests.ConfiguredStage5();
            // Waits in small steps until the mission is done, so the log update below lands while
            // the win is pending.
            TestWorld.Run("press EMTControlButton", "wait 3", "press PVToggle", "press SendControlButton");
            while (!Done("SendControlSettings")) TestWorld.Run("wait 0.1");

            E1010_Events.OnMissionLogUpdated.Invoke();
            TestWorld.Run("wait 5", "press Stage5WonOk", "wait 1");

            // Only one stage-complete follow-up may be active after the win pop-up is confirmed.
            Assert.Single(EngineHost.AllGameObjects(), g => g.name == "Stage5CompleteText" && g.activeInHierarchy);
        }

        [Fact]
        public void AStageOpenedWithItsSavedStateGetsItsConnectionsBack_NotWhenReachedFromTheStageBefore()
        {
            TestWorld.Start();
            // Stage 3 reached by skipping from stage 2 starts without connections.
            TestWorld.Run("press Stage2Button", "press SkipStageButton");
            Assert.Equal(3, ST4100_StageManager.GetCurrentStage().stageNumber);
            Assert.Empty(C1010_ConnectionManager.instance.GetConnections());

            // A fresh start that opens stage 3 directly restores its saved meter to SMGW link,
            // correct and ready.
            TestWorld.Start();
            TestWorld.Run("press Stage3Button");

            C2010_Connection connection = C1010_ConnectionManager.instance.GetConnections().Single();
            Assert.True(connection.IsConnectionOfTypes(typeof(T1021_MeterTile), typeof(T1022_SMGWTile)));
            Assert.True(connection.IsCorrectAndReady());
        }

        [Fact]
        public void TheManualMeteringStoryRunsItsStatesAsTheirPopUpsHideThenLoadsStage2()
        {
            TestWorld.Start();
            // Stage 1 opens with the reading sheet and its start value.
            TestWorld.Run("press Stage1Button");
            Assert.True(Active("ReadingSheet"));
            Assert.Contains("text StartValue: 3500", TestWorld.Run("show"));

            // The two OK presses swap the reading sheet for the value form, which shows 35 one
            // second later.
            TestWorld.Run("press MeterReaderVisitOk", "press MeterValueOk");
            Assert.False(Active("ReadingSheet"));
            Assert.True(Active("MeterValueForm"));
            Assert.Contains("text TypedValue: 35", TestWorld.Run("wait 1", "show"));

            SpriteRenderer closeUp = EngineHost.AllGameObjects().First(g => g.name == "MeterCloseUp").GetComponent<SpriteRenderer>();
            // The meter close-up is fully opaque while the form is shown.
            Assert.Equal(1f, closeUp.color.a);
            // Confirming the value shows the tutorial box and the click hint, and one second later
            // the close-up is transparent.
            TestWorld.Run("wait 1", "press MeterValueOk");
            Assert.Contains("text TutorialBoxText: Jeder Haushalt hat so einen Zähler.", TestWorld.Run("show"));
            Assert.True(Active("ClickHint"));
            TestWorld.Run("wait 1");
            Assert.Equal(0f, closeUp.color.a);
            // Opening the mission log hides the tutorial box, which moves the story on.
            TestWorld.Run("press MissionLogToggle", "press MissionLogToggle");
            // Hiding the tutorial box marks ReadMeter done, shows the done pop-up and removes the
            // hint.
            Assert.True(Done("ReadMeter"));
            Assert.True(Active("MeterReadDoneText"));
            Assert.False(Active("ClickHint"));

            // Confirming the done pop-up loads stage 2.
            TestWorld.Run("press MeterReadDoneOk");
            Assert.Equal(2, ST4100_StageManager.GetCurrentStage().stageNumber);
        }

        [Fact]
        public void CloseAllWindowsHidesTheLastTutorialBoxAsItsOwnHideDoes_SoTheStoryGoesOn()
        {
            TestWorld.Start();
            // Runs the story to its first tutorial box.
            TestWorld.Run("press Stage1Button", "press MeterReaderVisitOk", "wait 2", "press MeterValueOk");
            Assert.True(Active("TutorialBoxText"));

            // As a stage change or a win pop-up raises it.
            E1010_Events.CloseAllWindows.Invoke();
            TestWorld.Run("wait 1");

            // The box closed by CloseAllWindows moves the story on just as its own hide does.
            Assert.False(Active("TutorialBoxText"));
            Assert.True(Active("MeterReadDoneText"));
        }

        [Fact]
        public void MissionsOfEarlierStagesCountAsDoneOnStageLoad_TheStagesWrapRound()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage4Button");
            // Loading stage 4 marks the missions of earlier stages done and leaves the later ones
            // open.
            Assert.True(new[] { "ReadMeter", "ConnectMeter", "ConnectGasMeter", "ConnectEMT" }.All(Done));
            Assert.False(Done("ConnectGWA") || Done("ConfigureSMGW") || Done("SendControlSettings"));
            string shown = TestWorld.Run("show");
            Assert.Contains("text Stage3Done: 3 done", shown);
            Assert.Contains("text Stage4Open: 4 open", shown);

            Assert.True(Toggle("Stage4Toggle").isOn);

            // Two skips go from stage 4 to stage 6, moving the stage toggle and showing stage 6's
            // note.
            TestWorld.Run("press SkipStageButton", "press SkipStageButton");
            Assert.True(Toggle("Stage6Toggle").isOn && !Toggle("Stage4Toggle").isOn);
            Assert.True(Active("Stage6NoteText"));
            // A third skip wraps to stage 1, clearing every mission and starting the manual
            // metering story again.
            TestWorld.Run("press SkipStageButton");
            Assert.Equal(1, ST4100_StageManager.GetCurrentStage().stageNumber);
            Assert.False(Active("Stage6NoteText"));
            Assert.True(MI1010_MissionManager.Missions.Values.All(done => !done));
            Assert.True(Active("ManualMeteringStory"));
        }

        [Fact]
        public void TheStepTutorialMovesOnWhenItsEndBoxHides_AStageIsNotWonWhileAMissionOfAnEarlierStageIsOpen()
        {
            TestWorld.Start();
            // Stage 3 starts with its saved meter link and its step tutorial.
            TestWorld.Run("press Stage3Button", "press Stage3IntroStart", "wait 3");
            Assert.Contains("text TutorialBoxText: Verbinde das Gateway mit dem Energiemanagement.", TestWorld.Run("show"));
            // Removing the saved meter connection (by a click on one of its tiles) opens the stage-2 mission again.
            TestWorld.Run("click 4 2", "wait 2");
            Assert.False(Done("ConnectMeter"));

            TestWorld.Run(ConnectEMT);
            // Joining EMT moves the tutorial on, which marks cell 5 2 with a decoration.
            Assert.True(M2010_TilemapKeeper.instance.GetDecorationTilemap().HasTile(Cell(5, 2)));
            TestWorld.Run(ConnectGasMeter);
            // Both stage 3 missions are done, yet the stage is not won while the reopened stage 2
            // mission is open.
            Assert.True(Done("ConnectEMT") && Done("ConnectGasMeter"));
            Assert.False(Active("Stage3CompleteText"));

            // Rejoining the meter closes that last open mission and wins stage 3.
            TestWorld.Run(ConnectMeter);
            Assert.True(Active("Stage3CompleteText"));
        }
    }
}
