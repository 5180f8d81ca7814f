// The objects of the pop-up, tutorial, mission, score and stage jobs: managers, prefabs and Doozy
// popups in the main scene, and each stage's tutorials, win condition and pop-ups under its stage root.
using System.Collections.Generic;
using System.Linq;
using BRIRENIX;
using BRIRENIX.VIEW;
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
        // Cells of the level map's objects (see LevelObjects).
        private static readonly Vector3Int Meter = Cell(1, 1), GasMeter = Cell(4, 1), ControlBoxPV = Cell(1, 3), SMGW = Cell(4, 3),
            EndConsumer = Cell(7, 3), ControlBoxCharger = Cell(7, 1), GWA = Cell(1, 5), EMT = Cell(4, 5);

        /// <summary>
        /// Set first in PopUps. Marker and the stage-1 close-up convert cells to world positions
        /// with it, so no stage builder may run before it is set.
        /// </summary>
        private static Tilemap positionMap;
        /// <summary>
        /// Filled by Missions and read by id in Pick and the stage builders. Missions therefore has
        /// to run before Score's mission parts and before every Stage method.
        /// </summary>
        private static Dictionary<string, MI1030_Mission> missions;

        /// <summary>
        /// The call order matters. The position tilemap and the missions must exist before the
        /// stages that use them. _stageRoots needs at least five entries, one per stage, indexed 0
        /// to 4.
        /// </summary>
        static partial void PopUps(TileSet _tiles, GameObject _canvas, List<GameObject> _stageRoots)
        {
            // Expects an M2010_TilemapKeeper to already exist in the scene.
            positionMap = Object.FindObjectOfType<M2010_TilemapKeeper>().PositionTilemap;
            Obj("I18n").AddComponent<SyvadexI18n>();
            GameObject root = Obj("PopUps");
            TileTexts(_tiles);
            ObjectPopUps(_tiles, root);
            TutorialManagers(_canvas, root);
            IdleTimer(root);
            Missions(_tiles, _canvas, root);
            Score(_canvas, root);
            StageDisplay(_canvas);
            Stage1(_tiles, _canvas, _stageRoots[0]);
            Stage2(_tiles, _stageRoots[1]);
            Stage3(_tiles, _stageRoots[2]);
            Stage4(_tiles, _stageRoots[3]);
            Stage5(_stageRoots[4]);
        }

        #region Object pop-ups

        // Names and units the pop-ups show (tile assets are shared, so only what is still unset).
        private static void TileTexts(TileSet _t)
        {
            // Each tile without a name id gets a SyvadexTranslationIdentifier created at run time,
            // with section "tiles" and the tile asset's name as its line. The fields are set
            // through Set by their string names.
            foreach (T1020_ObjectTile tile in new T1020_ObjectTile[] { _t.Meter, _t.GasMeter, _t.PVMeter, _t.ChargerMeter, _t.SMGW, _t.ControlBoxPV, _t.ControlBoxCharger })
            {
                if (tile.i18n_NameID != null) continue;
                var id = ScriptableObject.CreateInstance<SyvadexTranslationIdentifier>();
                Set(id, "section", "tiles");
                Set(id, "line", tile.name);
                tile.i18n_NameID = id;
            }
            foreach (T1021_MeterTile meter in new[] { _t.Meter, _t.GasMeter, _t.PVMeter, _t.ChargerMeter })
            {
                if (meter.UnitReference.IsSet()) continue;
                // The gas meter gets "m3" and every other meter "kWh". The long form appends
                // "Long", so "kWh" becomes "kWhLong". The unit and usage references share one
                // reference object.
                string unit = meter == _t.GasMeter ? "m3" : "kWh";
                meter.UnitReference = meter.UnitUsageReference = Ref("units", unit);
                meter.UnitLongReference = Ref("units", unit + "Long");
            }
        }

        // P1030 opens the tile's text box at the clicked cell; each prefab's filler fills it.
        private static void ObjectPopUps(TileSet _t, GameObject _root)
        {
            Obj("ObjectPopUps", _root).AddComponent<P1030_TileObjectPopUpsManager>();
            Obj("Obstacles", _root).AddComponent<P1020_Obstacles>();

            // A single meter text box prefab serves all four meter tiles.
            GameObject meter = TextBox("MeterPopUp");
            var meterFiller = meter.AddComponent<P1011_MeterPopUp>();
            meterFiller.i18n_Headline = I18n("MeterPopUpName", meter);
            meterFiller.txt_MeterID = Text("MeterPopUpID", meter);
            // The reading text is bound to the "reading" line of the "popUps" section.
            meterFiller.i18n_MeterCount = I18n("MeterPopUpReading", meter, "popUps", "reading");
            meterFiller.i18n_MeterUnit = I18n("MeterPopUpUnit", meter);
            SpeechBubbles(meter);
            foreach (T1021_MeterTile tile in new[] { _t.Meter, _t.GasMeter, _t.PVMeter, _t.ChargerMeter }) tile.textBoxPrefab = meter;

            GameObject smgw = TextBox("SMGWPopUp");
            var smgwFiller = smgw.AddComponent<P1012_SMGWPopUp>();
            smgwFiller.txt_deviceId = Text("SMGWPopUpDeviceID", smgw);
            smgwFiller.txt_firmwareVersion = Text("SMGWPopUpFirmware", smgw);
            // Range(1, 4) yields 1 to 4, so there are four meter rows, named SMGWPopUpMeter1 to
            // SMGWPopUpMeter4.
            smgwFiller.MeterInfos = Enumerable.Range(1, 4).Select(i =>
            {
                var info = UiObj("SMGWPopUpMeter" + i, smgw).AddComponent<P1013_SMGWPopUpMeterInfo>();
                info.i18n_MeterLabel = I18n("SMGWPopUpMeterName" + i, info.gameObject);
                info.i18n_meterValue = I18n("SMGWPopUpMeterReading" + i, info.gameObject, "popUps", "reading");
                return info;
            }).ToArray();
            _t.SMGW.textBoxPrefab = smgw;

            GameObject pv = TextBox("PVPopUp");
            // The PV box fills its state text through the txt_MeterID field.
            pv.AddComponent<P1013_PVPopUp>().txt_MeterID = Text("PVPopUpState", pv);
            _t.ControlBoxPV.textBoxPrefab = pv;

            GameObject charger = TextBox("ChargerPopUp");
            var chargerFiller = charger.AddComponent<P1014_ControlBoxPopUp>();
            // Charger values are turned on and read from the charger meter tile.
            chargerFiller.ShowChargerValues = true;
            chargerFiller.chargerTile = _t.ChargerMeter;
            chargerFiller.i18n_MeterValue = I18n("ChargerPopUpValue", charger, "popUps", "charger");
            chargerFiller.i18n_MeterUnit = I18n("ChargerPopUpUnit", charger);
            _t.ControlBoxCharger.textBoxPrefab = charger;
        }

        // A world-space text box prefab that closes with CloseAllWindows.
        private static GameObject TextBox(string _name)
        {
            GameObject prefab = EngineHost.MakePrefab(_name);
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(2, 1);
            prefab.AddComponent<Canvas>();
            prefab.AddComponent<P1031_HideTextBoxPopUp>();
            return prefab;
        }

        // Eight bubble variants around the box (3.4 wide, so boxes of neighbouring meters overlap): P1022
        // keeps the first free one, in the order 5, 1, 7, 3, 6, 2, 8, 4.
        private static void SpeechBubbles(GameObject _box)
        {
            var bubbles = _box.AddComponent<P1022_SpeachbubbleOrientator>();
            // offsets[i - 1] belongs to bubble i. Bubble 1 sits at (-1.6, 0.8), bubble 5 at (0,
            // 0.8) straight above the centre, and bubble 8 at (1.6, -0.8).
            Vector2[] offsets = { new(-1.6f, 0.8f), new(-1.6f, -0.8f), new(0, 1.6f), new(0, -1.6f), new(0, 0.8f), new(0, -0.8f), new(1.6f, 0.8f), new(1.6f, -0.8f) };
            for (int i = 1; i <= 8; i++)
            {
                TextMeshProUGUI label = Text("MeterPopUpBubble" + i, _box, "bubble " + i);
                label.rectTransform.sizeDelta = new Vector2(3.4f, 0.6f);
                label.rectTransform.anchoredPosition = offsets[i - 1];
                // Fields Speach1 to Speach8 and Label1 to Label8 are set by name, so these strings
                // must match the field names on P1022.
                Set(bubbles, "Speach" + i, label.rectTransform);
                Set(bubbles, "Label" + i, label);
            }
        }

        #endregion

        #region Tutorial managers, idle timer

        // Doozy tutorial pop-ups (P2010), tutorial boxes (P5010), score pop-ups (P3010), click hints, blinking tiles.
        private static void TutorialManagers(GameObject _canvas, GameObject _root)
        {
            Obj("TutorialPopUps", _root).AddComponent<P2010_TutorialDoozyPopupManager>();
            // The tutorial box manager gets its prefab straight from TutorialBox.
            Obj("TutorialBoxes", _root).AddComponent<P5010_TutorialBoxPopUpManager>().popUpPrefab = TutorialBox();
            Obj("ReorderPopUps", _root).AddComponent<P5050_ReorderPopupsOnZoomChange>();

            // The score pop-up manager lives under the canvas. Its two blink markers are "!"
            // texts.
            var scorePopUps = UiObj("ScorePopUps", _canvas).AddComponent<P3010_ScoreDescriptionPopUpManager>();
            scorePopUps.img_securityBlinkingAnimation = Text("SecurityScoreBlink", scorePopUps.gameObject, "!").gameObject;
            scorePopUps.img_climateBlinkingAnimation = Text("ClimateScoreBlink", scorePopUps.gameObject, "!").gameObject;
            // Each score button opens its pop-up directly through the listener.
            MakeButton("SecurityScoreButton", _canvas, "Security").onClick.AddListener(scorePopUps.ActivateSecurityPopUp);
            MakeButton("ClimateScoreButton", _canvas, "Climate").onClick.AddListener(scorePopUps.ActivateClimatePopUp);
            // "SecurityInfo" is the popup that stage 2's security score refers to by name in
            // Score.
            Popup("SecurityInfo", "An encrypted connection protects the data.", "Ok");

            var clickHints = UiObj("ClickHints", _canvas).AddComponent<TUT2010_ClickHintDisplay>();
            clickHints.scaler = _canvas.GetComponent<CanvasScaler>();
            // The click hint's animated transform is the rect of a plain text object.
            clickHints.ClickAnimatorTransform = Text("ClickHint", clickHints.gameObject, "click here").rectTransform;

            var blinking = Obj("TileBlinking", _root).AddComponent<M4010_TileBlinkingAnimation>();
            // The blink tile is a Tile created at run time with only a name and no sprite.
            blinking.blinkTile = ScriptableObject.CreateInstance<Tile>();
            blinking.blinkTile.name = "tile_Blink";
        }

        // The tutorial box (P5030): label, icon, text, one element group per type, a hand hint; it
        // hides itself when the mission log opens (ME3011).
        private static GameObject TutorialBox()
        {
            GameObject box = EngineHost.MakePrefab("TutorialBox");
            box.AddComponent<RectTransform>();
            box.AddComponent<Canvas>();
            var component = box.AddComponent<P5030_TutorialBoxPopUpComponent>();
            component.canvasGroup = box.AddComponent<CanvasGroup>();
            // The label and the text are I18n components on the box itself.
            component.i18n_label = I18n("TutorialBoxLabel", box);
            component.icon = UiObj("TutorialBoxIcon", box).AddComponent<Image>();
            component.i18n_text = I18n("TutorialBoxText", box);
            component.infoElements = UiObj("TutorialBoxInfo", box);
            component.taskElements = UiObj("TutorialBoxTask", box);
            component.descriptionElements = UiObj("TutorialBoxDescription", box);
            component.errorElements = UiObj("TutorialBoxError", box);
            component.clickHint = box.AddComponent<TUT2030_ClickHintDisplayUI>();
            // The hand hint does not start on enable.
            component.clickHint.startOnEnable = false;
            component.clickHint.clickHint = Text("TutorialBoxHand", box, "click").gameObject;
            // ME3011 is pointed at this box's component.
            box.AddComponent<ME3011_HidePopUpOnMissionLogShow>().popUp = component;

            // The orientator opens the box above its cell (pivot at the bottom edge), or on a side clear of the
            // obstacles, with the tail towards the cell; the box then fades and grows in from that side.
            var rect = box.GetComponent<RectTransform>();
            // The box is 3 by 1.5. With the pivot at (0.5, 0) its position is the middle of its
            // bottom edge.
            rect.sizeDelta = new Vector2(3, 1.5f);
            rect.pivot = new Vector2(0.5f, 0);
            var orientator = component.orientator = box.AddComponent<P1021_TextBoxOrientator>();
            // Bounds and RaycastBlock are the same rect.
            orientator.Bounds = orientator.RaycastBlock = rect;
            // A local function that wraps one text object, showing the given mark, in a
            // one-element array per side.
            GameObject[] Tail(string _side, string _mark) => new[] { Text("TutorialBoxTail" + _side, box, _mark).gameObject };
            orientator.TailBelow = Tail("Below", "v");
            orientator.TailOnTop = Tail("OnTop", "^");
            orientator.TailRight = Tail("Right", ">");
            orientator.TailLeft = Tail("Left", "<");
            var appear = orientator.appearAnim = box.AddComponent<SyvadexTextBoxAppearAnimation>();
            appear.toFade = component.canvasGroup;
            appear.toScale = rect;
            // A new, empty UnityEvent, so OnDone is not null even though nothing listens to it.
            appear.OnDone = new UnityEvent();
            return box;
        }

        // TS2010 counts idle seconds: reminders (TS2014 from the last TS2012 source, P5010 the last
        // tutorial box), then the NoActionTimeOut popup with its countdown (TS2011), then a restart.
        private static void IdleTimer(GameObject _root)
        {
            Obj("NoActionTimer", _root).AddComponent<TS2010_NoActionTimer>();
            // The answers make two buttons, "NoActionTimeOutRestart" and
            // "NoActionTimeOutContinue", in that order.
            GameObject warning = Popup("NoActionTimeOut", "Nobody there? The game restarts in", "Restart", "Continue");
            // TS2011 goes on the popup prefab, with a text for the seconds.
            warning.AddComponent<TS2011_NoActionTimeoutWindow>().txt_Timer = Text("NoActionTimeOutSeconds", warning);

            GameObject reminder = EngineHost.MakePrefab("ActionRecallPopUp");
            var recall = reminder.AddComponent<TS2013_ActionRecallPopUp>();
            recall.Description = I18n("ActionRecallText", reminder);
            // Frame and background are each one-element image arrays.
            recall.Foregrounds = new[] { UiObj("ActionRecallFrame", reminder).AddComponent<Image>() };
            recall.Backgrounds = new[] { UiObj("ActionRecallBackground", reminder).AddComponent<Image>() };
            // The recall manager gets the reminder prefab built above.
            Obj("ActionRecalls", _root).AddComponent<TS2014_ActionRecallPopUpManager>().ActionRecallPopUp = reminder;
        }

        #endregion

        #region Missions and score

        // MI1010 with the missions of each stage, the log (a toggle showing a checkmark per mission),
        // the short notice, and the mission score (MI20xx).
        private static void Missions(TileSet _t, GameObject _canvas, GameObject _root)
        {
            // Seven missions over levels 1 to 5, keyed by id. ToDictionary throws on a duplicate
            // id. Each mission's asset name and missionID are both the id, and its text is the
            // id's line in the "missions" section.
            missions = new (string id, int level)[] { ("ReadMeter", 1), ("ConnectMeter", 2), ("ConnectGasMeter", 2), ("ConnectEMT", 3),
                ("ConnectGWA", 4), ("ConfigureSMGW", 4), ("SendControlSettings", 5) }.ToDictionary(m => m.id, m =>
            {
                var mission = ScriptableObject.CreateInstance<MI1030_Mission>();
                mission.name = mission.missionID = m.id;
                mission.level = m.level;
                mission.translation = Ref("missions", m.id);
                return mission;
            });

            // Under the canvas, ahead of the displays that ask it on enable (ST4030, the checkmarks).
            GameObject managerObject = UiObj("Missions", _canvas);
            // The model and the manager share one object, and the model lists every mission.
            var model = managerObject.AddComponent<MI1020_MissionModel>();
            model.avalaibleMissions = missions.Values.ToList();
            var manager = managerObject.AddComponent<MI1010_MissionManager>();
            manager.model = model;
            manager.logSelectionGroup = UiObj("MissionLogGroup", _canvas).AddComponent<ToggleGroup>();
            // With allowSwitchOff set, the log's only toggle can be switched off again.
            manager.logSelectionGroup.allowSwitchOff = true;

            GameObject log = UiObj("MissionLog", _canvas);
            Toggle toggle = UiObj("MissionLogToggle", _canvas).AddComponent<Toggle>();
            toggle.group = manager.logSelectionGroup;
            // Every change is passed both to the manager and to the log's SetActive. Switching the
            // toggle on therefore shows the log, and switching it off hides it.
            toggle.onValueChanged.AddListener(manager.OnTogglesChanged);
            toggle.onValueChanged.AddListener(log.SetActive);
            // One checkmark row per mission under the log, each row pointing at its mission.
            foreach (MI1030_Mission mission in missions.Values) Checkmark(mission.missionID, log).mission = mission;
            // The log starts hidden, matching the toggle's off state.
            log.SetActive(false);

            var shortInfo = UiObj("MissionShortInfo", _canvas).AddComponent<MI1030_MissionManagerShortInfo>();
            shortInfo.group = manager.logSelectionGroup;
            shortInfo.shortInfo = UiObj("MissionNotice", shortInfo.gameObject);
            shortInfo.canvasGroup = shortInfo.shortInfo.AddComponent<CanvasGroup>();
            shortInfo.i18n_mission = I18n("MissionNoticeText", shortInfo.shortInfo);
            shortInfo.checkmarkDisplay = Checkmark("Notice", shortInfo.shortInfo);
            shortInfo.lineDisplay = UiObj("MissionLines", shortInfo.gameObject).AddComponent<MI1040_MissionLogLineDisplay>();
            // One line per stage, numbered 1 to StageNames.Length. Every line starts hidden.
            shortInfo.lineDisplay.levelLines = Enumerable.Range(1, StageNames.Length).Select(level => new ST4130_LevelLine
                { Level = level, LineObject = Text("MissionLine" + level, shortInfo.lineDisplay.gameObject, "stage " + level + " mission").gameObject }).ToList();
            shortInfo.lineDisplay.levelLines.ForEach(line => line.LineObject.SetActive(false));
            shortInfo.shortInfo.SetActive(false);

            // A connection accomplishes its mission in any stage, and its removal opens it again.
            foreach (var (start, target, mission) in new (T1020_ObjectTile, T1020_ObjectTile, string)[] { (_t.Meter, _t.SMGW, "ConnectMeter"),
                (_t.GasMeter, _t.SMGW, "ConnectGasMeter"), (_t.SMGW, _t.EMT, "ConnectEMT"), (_t.SMGW, _t.GWA, "ConnectGWA") })
            {
                var accomplisher = Obj("Mission" + mission, managerObject).AddComponent<MI1050_ConnectingMissionAccomplisher>();
                accomplisher.startTile = start;
                accomplisher.targetTile = target;
                accomplisher.mission = missions[mission];
            }

            GameObject scoreObject = Obj("MissionScore", _root);
            var scoreManager = scoreObject.AddComponent<MI2010_MissionScoreManager>();
            // The score model sits on the same object as its manager, and the display reads the
            // same model.
            scoreManager.model = scoreObject.AddComponent<MI2020_MissionScoreModel>();
            var display = UiObj("MissionScoreDisplay", _canvas).AddComponent<MI2030_MissionScoreDisplay>();
            display.model = scoreManager.model;
            display.txt_Percent = Text("MissionScorePercent", display.gameObject);
            display.bar_PointBar = UiObj("MissionScoreBar", display.gameObject).AddComponent<Slider>();
            var points = scoreManager.pointAnimation = scoreObject.AddComponent<MI2040_MissionPointAnimation>();
            PointTargets(points, _canvas, "MissionScoreTarget");
            // Points fly from markers at the SMGW and EMT cells.
            points.SMGWPosition = TilePos("MissionPointSMGW", scoreObject, SMGW);
            points.EMTPosition = TilePos("MissionPointEMT", scoreObject, EMT);
            // Which missions' points start at the SMGW and which start at the EMT.
            points.SMGWMissions = Pick("ReadMeter", "ConnectMeter", "ConnectGasMeter", "ConfigureSMGW");
            points.EMTMissions = Pick("ConnectEMT", "ConnectGWA", "SendControlSettings");
            // Empty lists rather than null for the app mission groups.
            points.EMTAppMissions = new List<MI1030_Mission>();
            points.GWAAppMissions = new List<MI1030_Mission>();
            points.LVAppMissions = new List<MI1030_Mission>();
        }

        // A checkmark row of the mission log: the mission's text and a check shown when it is done.
        private static MI1020_MissionCheckmarkDisplay Checkmark(string _id, GameObject _parent)
        {
            GameObject row = UiObj("Mission" + _id, _parent);
            var checkmark = row.AddComponent<MI1020_MissionCheckmarkDisplay>();
            checkmark.Description = I18n("MissionText" + _id, row);
            checkmark.Check = Text("MissionCheck" + _id, row, "[x]").gameObject;
            checkmark.Check.SetActive(false);
            checkmark.anim_Check = row.AddComponent<Animator>();
            return checkmark;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an id that Missions did not
        /// create.
        /// </summary>
        private static List<MI1030_Mission> Pick(params string[] _ids) => _ids.Select(id => missions[id]).ToList();

        // SC1010: points for encrypted connections, control settings, redispatch, meter repairs and
        // on-demand readings fly to the score (SC1021) and leave a pending score pop-up (P3020).
        private static void Score(GameObject _canvas, GameObject _root)
        {
            var manager = Obj("StageScore", _root).AddComponent<SC1010_ScoreManager>();
            manager.Score = UiObj("Score", _canvas).AddComponent<SC1010_Score>();
            manager.Score.txt_Percent = Text("ScorePercent", manager.Score.gameObject, "0%");
            manager.Score.bar_PointBar = UiObj("ScoreBar", manager.Score.gameObject).AddComponent<Slider>();
            // The score panel along the top left of the screen: tutorial boxes keep clear of it.
            var panel = (RectTransform)manager.Score.transform;
            panel.sizeDelta = new Vector2(960, 320);
            // With the default centre pivot, this rect spans x 0 to 960 and y 760 to 1080.
            panel.position = new Vector3(480, 920, 0);
            panel.gameObject.AddComponent<P1023_TextBoxObstacle>();
            GameObject point = PointTargets(manager, _canvas, "ScoreTarget");
            // Security and climate points use one shared prefab.
            manager.SecurityPointPrefab = manager.ClimatePointPrefab = point;
            // One empty pop-up instance is shared by every stage that has no pop-up of that kind.
            var none = new P3020_ScoreDescriptionPopUp();
            // Security targets are 2 in stages 2 and 4, and climate targets are 1 from stage 5 on.
            // For example, stage 3 gets 0 and 0, and stage 5 gets 0 and 1. Only stage 2 has a
            // security pop-up: "SecurityInfo", which does not hide on its own.
            manager.stageScores = Enumerable.Range(1, StageNames.Length).Select(stage => new SC1040_StageScore
            {
                stageNumber = stage, totalSecurityScore = stage == 2 || stage == 4 ? 2 : 0, totalClimateScore = stage >= 5 ? 1 : 0,
                securityPopUp = stage == 2 ? new P3020_ScoreDescriptionPopUp { popUpName = "SecurityInfo", autoHide = false } : none,
                climatePopUp = none, securityPopUpError = none, climatePopUpError = none,
            }).ToList();

            var legend = UiObj("Legend", _canvas).AddComponent<SC1022_Legend>();
            // The legend's y offset is -500 and it animates over half a second.
            legend.y = -500;
            legend.animationDuration = 0.5f;
            legend.buttonAnimator = legend.gameObject.AddComponent<Animator>();
            Text("LegendText", legend.gameObject, "Legend: LMN, HAN, WAN");
            Button legendButton = MakeButton("LegendButton", _canvas, "Legend");
            legendButton.onClick.AddListener(legend.ToggleEnabled);
            var blink = legendButton.gameObject.AddComponent<TUT1030_BlinkUIButton>();
            blink.button = legendButton;
            blink.blinkAnim = Text("LegendButtonBlink", legendButton.gameObject, "!").gameObject;
            // The legend button blinks only up to stage 2, and the first click also stops the
            // blinking.
            blink.activateOnlyUntilStage = 2;
            legendButton.onClick.AddListener(blink.StopBlink);
        }

        // Sets the point prefab and the canvas fields shared by MI2040 and SC1010_ScoreManager; returns the prefab.
        private static GameObject PointTargets(Component _animation, GameObject _canvas, string _target)
        {
            // PointPrefab is set here only for MI2040. For SC1010 the caller assigns the returned
            // prefab. ParentCanvas, scaler and canvas are set by name, so both types must have
            // fields with these names.
            GameObject point = EngineHost.MakePrefab("Point");
            point.AddComponent<RectTransform>();
            point.AddComponent<SC1021_Point>().icon_pointBG = point.AddComponent<Image>();
            if (_animation is MI2040_MissionPointAnimation points) points.PointPrefab = point;
            Set(_animation, "ParentCanvas", _canvas.transform);
            Set(_animation, "scaler", _canvas.GetComponent<CanvasScaler>());
            Set(_animation, "canvas", _canvas.GetComponent<Canvas>());
            RectTransform target = UiObj(_target, _canvas).GetComponent<RectTransform>();
            // The target field is "PointTarget" on MI2040 and "SecurityTarget" on the other type.
            Set(_animation, _animation is MI2040_MissionPointAnimation ? "PointTarget" : "SecurityTarget", target);
            return point;
        }

        #endregion

        #region Stage display and stage buttons

        // ST4030 label and a done/partly image per stage, ST4101 a toggle per stage showing its mark, ST3040 a stage-6
        // note, St4040 the next-stage button after staying, ST4200 a button skipping to the next stage.
        private static void StageDisplay(GameObject _canvas)
        {
            var display = UiObj("StageDisplay", _canvas).AddComponent<ST4030_StageDisplay>();
            display.i18n_Level = Ref("stages", "level");
            display.i18n_Intro = Ref("stages", "intro");
            display.txt_StageLabelDisplay = I18n("StageLabel", display.gameObject);
            display.txt_StageNumberDisplay = Text("StageNumber", display.gameObject);
            display.fullImages = new List<GameObject>();
            display.partialImages = new List<GameObject>();
            // All stage toggles share one ToggleGroup, so selecting one stage switches off the
            // others.
            var toggles = UiObj("StageToggles", _canvas).AddComponent<ToggleGroup>();
            for (int stage = 1; stage <= StageNames.Length; stage++)
            {
                // Each stage gets a "done" image and an "open" image, added in stage order.
                display.fullImages.Add(Text("Stage" + stage + "Done", display.gameObject, stage + " done").gameObject);
                display.partialImages.Add(Text("Stage" + stage + "Open", display.gameObject, stage + " open").gameObject);
                var specific = UiObj("Stage" + stage + "Toggle", toggles.gameObject).AddComponent<ST4101_StageSpecific>();
                specific.Level = stage;
                specific.group = toggles;
                specific.StageSpecifics = new[] { Text("Stage" + stage + "Selected", specific.gameObject, "stage " + stage + " selected").gameObject };
                // Each stage's selection mark starts hidden.
                specific.StageSpecifics[0].SetActive(false);
                specific.Toggle = specific.gameObject.AddComponent<Toggle>();
                specific.Toggle.group = toggles;
                // SetStageActive receives the toggle's new value on every change.
                specific.Toggle.onValueChanged.AddListener(specific.SetStageActive);
            }
            display.ctn_stage6Object = Text("Stage6Available", display.gameObject, "stage 6 available").gameObject;

            var stage6Note = UiObj("Stage6Note", _canvas).AddComponent<ST3040_ActivateObjectDependingOfStage>();
            // Shown only in stage 6.
            stage6Note.stagesToActivateIn = new List<int> { 6 };
            stage6Note.GameObjectToSet = Text("Stage6NoteText", stage6Note.gameObject, "Smart grid").gameObject;

            var stay = UiObj("StageStay", _canvas).AddComponent<St4040_StageStayButton>();
            Button next = MakeButton("NextStageButton", stay.gameObject, "Next stage");
            next.onClick.AddListener(stay.OnNextStageClicked);
            stay.nextStageButton = next.gameObject;
            // The next-stage button starts hidden. St4040 holds it as nextStageButton.
            next.gameObject.SetActive(false);
            Button skip = MakeButton("SkipStageButton", _canvas, "Skip stage");
            // The skip button's listener is an ST4200 added to the button itself.
            skip.onClick.AddListener(skip.gameObject.AddComponent<ST4200_LoadNextStage>().LoadNextStage);
            Popup("Restart", "Well done! Play again?", "Ok");
        }

        // The stage intro (P2040, raising OnLevelStart when hidden).
        private static void Intro(GameObject _root, int _stage) => Obj("StageIntro", _root).AddComponent<P2040_StageIntroPopUp>().IntroPopUp =
            TutorialPopUp("Stage" + _stage + "Intro", "Stage " + _stage + ": read the task, then start.", "Start");

        // The intro and the stage complete popup (P2041 or P2042): accept loads the next stage, decline stays.
        private static T StageFrame<T>(GameObject _root, int _stage) where T : P2041_StageCompletePopUp
        {
            // Adds the intro first, then the complete popup, on the same stage root.
            Intro(_root, _stage);
            var complete = Obj("StageComplete", _root).AddComponent<T>();
            // The answers are "Next" and "Stay", so the buttons are named, for example,
            // "Stage2CompleteNext" and "Stage2CompleteStay". The popup does not hide on its own
            // and shows after a delay of 1.
            complete.WinPopUp = TutorialPopUp("Stage" + _stage + "Complete", "Stage " + _stage + " done!", "Next", "Stay");
            complete.WinPopUp.autoHide = false;
            complete.delayBeforeShow = 1;
            return complete;
        }

        #endregion

        #region Stages

        // Stage 1: the manual-metering story (ME3010); its states run one after another as their
        // pop-ups are hidden, then the stage is done and the next one loads.
        private static void Stage1(TileSet _t, GameObject _canvas, GameObject _root)
        {
            // The win condition is set to stage 1.
            Obj("WinCondition", _root).AddComponent<ST1011_Stage1WinCondition>().stage = 1;
            GameObject sheet = Text("ReadingSheet", _root, "reading sheet").gameObject;
            sheet.SetActive(false);
            // The sheet starts hidden, and this activator is pointed at it.
            Obj("ReadingSheetActivator", _root).AddComponent<ST3050_ActivateGameObject>().gameObjectToActivate = sheet;

            // The start value shows on a text under the stage root, through its own
            // TextMeshProUGUI.
            var startValue = Text("StartValue", _root).gameObject.AddComponent<ME3042_ShowStartMeterValueUGUI>();
            startValue.MeterToFill = _t.Meter;
            startValue.tmp_text = startValue.GetComponent<TextMeshProUGUI>();

            // The meter's close-up fades in with the stage and out once the value is noted.
            GameObject closeUp = Obj("MeterCloseUp", _root);
            // Placed on the meter cell's world position, which uses positionMap.
            closeUp.transform.position = positionMap.CellToWorld(Meter);
            var fadeIn = closeUp.AddComponent<TUT1501_FadeIn>();
            fadeIn.Renderer = closeUp.AddComponent<SpriteRenderer>();
            var fadeOut = closeUp.AddComponent<TUT1502_FadeOut>();
            // Fade-in and fade-out share one renderer.
            fadeOut.Renderer = fadeIn.Renderer;
            var closeUpValue = closeUp.AddComponent<ME3041_ShowStartMeterValueTMP>();
            closeUpValue.MeterToFill = _t.Meter;
            closeUpValue.tmp_text = Obj("MeterCloseUpValue", closeUp).AddComponent<TextMeshPro>();

            var form = UiObj("MeterValueForm", _root).AddComponent<ME3020_FillMeterValue>();
            form.MeterToFill = _t.Meter;
            form.txt_Value = Text("TypedValue", form.gameObject);
            form.i18n_Unit = I18n("TypedValueUnit", form.gameObject);
            form.btn_Ok = MakeButton("MeterValueOk", form.gameObject, "Ok");
            form.btn_Ok.onClick.AddListener(fadeOut.Invoke);

            GameObject grid = Obj("MeterGrid", _root);
            grid.AddComponent<ME3030_ShowGrid>();
            var hint = grid.AddComponent<TUT2011_ShowClickHint>();
            // The grid's click hint shows and hides together with the grid.
            hint.ShowOnEnable = hint.HideOnDisable = true;
            // The hint is placed at the meter cell.
            hint.position = TilePos("MeterHint", _root, Meter);
            var readMeter = Obj("ReadMeterDone", _root).AddComponent<MI1052_SimpleMissionAccomplisher>();
            readMeter.toAccomplish = missions["ReadMeter"];
            // The read-meter mission is limited to stage 1.
            readMeter.OnlyAccomplishInStage = 1;

            var story = Obj("ManualMeteringStory", _root).AddComponent<ME3010_ManualMeteringStory>();
            form.btn_Ok.onClick.AddListener(story.NextState);
            GameObject anchor = UiObj("MeterValueAnchor", _canvas);
            // Four states, in order. First, the meter-reader popup, with the sheet as prefab,
            // shows the start value. Second, a canvas pop-up at the anchor shows the form. Third,
            // a map box at the meter shows the grid. Fourth, a closing popup shows the read-meter
            // object.
            story.states = new List<Stage1State>
            {
                State(TutorialPopUp("MeterReaderVisit", "Once a year a meter reader comes to read your meter.", "Ok"), null, null, sheet, startValue.gameObject),
                State(null, null, new P5022_TutorialCanvasPopUp { i18n_text = Ref("tutorial", "typeValue"), i18n_label = new SyvadexI18nReference(), popupAnchor = anchor, autoHide = false },
                    null, form.gameObject),
                State(null, BoxAt("meterGrid", TilePos("MeterMarker", _root, Meter), P5010_PopUpType.Info), null, null, grid),
                State(TutorialPopUp("MeterReadDone", "The reading goes on paper to the supplier.", "Ok"), null, null, null, readMeter.gameObject),
            };
            // The second state does not advance when its pop-up closes. The form's Ok button
            // advances it instead, through NextState.
            story.states[1].NextStateOnPopUpClose = false;
            // Every object a state activates starts hidden, so none is active before its state.
            foreach (GameObject go in story.states.SelectMany(s => s.ObjectsToActivate)) go.SetActive(false);
        }

        /// <summary>
        /// Replaces each null pop-up with an empty default, so every state has all three pop-up
        /// fields set.
        /// </summary>
        private static Stage1State State(P2020_TutorialDoozyPopUp _popUp, P5021_TutorialMapPopUp _map, P5022_TutorialCanvasPopUp _canvasPopUp,
            GameObject _prefab, params GameObject[] _objects) => new Stage1State
        {
            popUp = _popUp ?? new P2020_TutorialDoozyPopUp(),
            mapPopup = _map ?? BoxAt(null, null),
            canvasPopup = _canvasPopUp ?? new P5022_TutorialCanvasPopUp { i18n_text = new SyvadexI18nReference(), i18n_label = new SyvadexI18nReference() },
            PrefabToActivate = _prefab,
            ObjectsToActivate = _objects.ToList(),
        };

        // Stage 2: meters to the gateway. Blinking on level start (TUT1011) and after the first
        // connection (TUT1012), and a path click hint (TUT2020).
        private static void Stage2(TileSet _t, GameObject _root)
        {
            // Builds the intro and the plain complete popup for stage 2.
            StageFrame<P2041_StageCompletePopUp>(_root, 2);
            Obj("WinCondition", _root).AddComponent<ST1020_Stage2WinCondition>().stage = 2;
            // The first task box stays until the task is done, and a hand points at it after a while.
            P5021_TutorialMapPopUp task = Blink<TUT1011_BlinkOnLevelStart>(_root, Meter, SMGW, Cell(2, 2), Cell(4, 2), "connectMeter").TaskPopUp;
            task.showHandGuide = true;
            task.autoHide = false;
            // For the gas meter, the blink start and target are the same cell, (5,2).
            Blink<TUT1012_BlinkAfterConnection>(_root, GasMeter, SMGW, Cell(5, 2), Cell(5, 2), "connectGasMeter");
            // The click hint runs from the meter cell to the SMGW cell.
            ClickHint(_t, _root, _t.Meter, Meter, SMGW);
        }

        // Stage 3: the EMT. Saved connections when opened directly (ST2011), a step tutorial with
        // pop-ups (TUT1041), blinking towards the end consumer once the EMT is connected (TUT1017), the end-user window
        // (TUT1019), an EMT reminder source (TS2012); won after the missions and the tutorial (ST1012).
        private static void Stage3(TileSet _t, GameObject _root)
        {
            var complete = StageFrame<P2042_StageCompletePopUpAfterTutorial>(_root, 3);
            Obj("WinCondition", _root).AddComponent<ST1012_Stage3WinCondition>().stage = 3;
            // Loads the saved meter-to-SMGW tiles, with level number 3.
            SavedState<ST2011_LoadStateOnDirectOpen>(_t, _root).levelNumber = 3;

            var steps = Obj("StepTutorial", _root).AddComponent<TUT1041_TileConnectingTutorialWithPopups>();
            // Two steps: SMGW to EMT first, then gas meter to SMGW. The start and end pop-up lists
            // below match them by index.
            steps.tutorialSteps = new List<TutorialStep> { Step(steps.gameObject, SMGW, EMT, Cell(4, 4), Cell(5, 4)), Step(steps.gameObject, GasMeter, SMGW, Cell(5, 2), Cell(5, 2)) };
            steps.startMapPopUps = new List<P5021_TutorialMapPopUp> { BoxAt("connectEMT", TilePos("Step1", _root, EMT)), BoxAt("connectGasMeter", TilePos("Step2", _root, GasMeter)) };
            steps.endMapPopUps = new List<P5021_TutorialMapPopUp> { BoxAt("emtDone", TilePos("Step1Done", _root, EMT), P5010_PopUpType.Info), BoxAt("lmnDone", TilePos("Step2Done", _root, GasMeter), P5010_PopUpType.Info) };
            // Needs one connection.
            Blink<TUT1017_BlinkOnEMTConnected>(_root, EndConsumer, SMGW, Cell(6, 3), Cell(5, 3), "connectEndConsumer").neededConnections = 1;
            Obj("OpenEndUser", _root).AddComponent<TUT1019_Stage3OpenWindows>().EndUserPosition = Marker("EndUser", _root, EndConsumer);
            complete.tutorialPopUpOpeners.Add(ConnectionPopUp(_root, ConnectionType.WAN, "wanDone"));

            // The EMT reminder source points at the EMT app window, and its text is the
            // "emtReminder" line of the "tutorial" section.
            var recall = UiObj("EMTTutorialWindow", _root).AddComponent<TS2012_ActionRecall>();
            recall.ActionRecallPopUp = AppWindow.EMT;
            recall.txtDescription = I18n("EMTTutorialText", recall.gameObject, "tutorial", "emtReminder");
            recall.ctnTutorialWindow = recall.gameObject.AddComponent<Image>();
            recall.imgBackground = UiObj("EMTTutorialBackground", recall.gameObject).AddComponent<Image>();
        }

        // Stage 4: the gateway admin. Saved connections on every load (ST2012), a map pop-up opening
        // the gateway at level start (TUT1022), click hints (TUT2030, TUT2020), a step tutorial
        // (TUT1040), blinking after meters are connected (TUT1015) and after configuration (TUT1013),
        // a configuration pop-up (TUT1023), the configuration mission (MI1051).
        private static void Stage4(TileSet _t, GameObject _root)
        {
            StageFrame<P2041_StageCompletePopUp>(_root, 4);
            // Stage 4 is won through the mission win condition.
            Obj("WinCondition", _root).AddComponent<ST1010_MissionWinCondition>().stage = 4;
            // Saved: the meter and the SMGW–EMT link.
            SavedState<ST2012_LoadStateOnEnable>(_t, _root).stateMap.SetTile(Cell(5, 4), _t.WAN[0]);
            var configured = Obj("ConfigureSMGW", _root).AddComponent<MI1051_OnConfiguratedMissionAccomplisher>();
            configured.StageNumber = 4;
            // Configuring the SMGW in stage 4 accomplishes the ConfigureSMGW mission.
            configured.onConfigurated = missions["ConfigureSMGW"];

            var start = Obj("Stage4Start", _root).AddComponent<TUT1022_Stage4>();
            // The start pop-up is a task box at the GWA cell, and the object to open is a marker
            // at the SMGW.
            start.TutorialMapPopUp = BoxAt("connectGWA", TilePos("GWAMarker", _root, GWA));
            start.ObjectToOpen = Marker("OpenSMGW", _root, SMGW);
            // The EMT click hint starts at the EMT cell.
            Obj("EMTClickHint", _root).AddComponent<TUT2030_ClickHintStage4>().StartTile = TilePos("EMTMarker", _root, EMT);
            // The path hint runs from the GWA cell to the SMGW cell.
            ClickHint(_t, _root, _t.GWA, GWA, SMGW);
            var steps = Obj("GWATutorial", _root).AddComponent<TUT1040_TileConnectingTutorialBlinking>();
            // A single step, GWA to SMGW. When it is done, the tile to click is the GWA marker.
            steps.tutorialSteps = new List<TutorialStep> { Step(steps.gameObject, GWA, SMGW, Cell(2, 4), Cell(4, 4)) };
            steps.tileToClickWhenDone = Marker("OpenGWA", _root, GWA);
            // The charger blinking needs one meter tile.
            Blink<TUT1015_BlinkOnMeterTileConnected>(_root, ControlBoxCharger, SMGW, Cell(6, 1), Cell(5, 3), "connectCharger").neededMeterTiles = 1;
            Blink<TUT1013_BlinkingOnSMGWConfigurated>(_root, ControlBoxPV, SMGW, Cell(2, 3), Cell(3, 3), "connectControlBox");
            // An Info box at the SMGW cell with the "smgwConfigured" text.
            Obj("ConfigurationPopUp", _root).AddComponent<TUT1023_TutorialSMGWConfigurationPopUp>().TutorialMapPopUp =
                BoxAt("smgwConfigured", TilePos("SMGWMarker", _root, SMGW), P5010_PopUpType.Info);
        }

        // Stage 5: control settings (ST1030): once sent, the win pop-up, then with stage 6 on
        // "Stage5Complete" (next or later, later offering "ToSmartgrid"), else the restart offer.
        private static void Stage5(GameObject _root)
        {
            // Stage 5 gets only the intro here, not StageFrame. Its win pop-up and follow-ups come
            // from the win condition below.
            Intro(_root, 5);
            var win = Obj("WinCondition", _root).AddComponent<ST1030_Stage4WinCondition>();
            win.stage = 5;
            // The stage is won through the SendControlSettings mission.
            win.missionToAccomplish = missions["SendControlSettings"];
            win.delayBeforeShow = 1;
            // A one-answer win popup that does not hide on its own. The restart offer is set as
            // its success pop-up.
            win.WinPopUp = TutorialPopUp("Stage5Won", "The control box follows your settings.", "Ok");
            win.WinPopUp.autoHide = false;
            win.successPopUp = Obj("RestartOffer", _root).AddComponent<UI2010_Restart>();
            // Both popups are registered under these names, and "Stage5Complete" offers
            // "NextStage" and "Later".
            Popup("Stage5Complete", "Stage 5 done. On to the smart grid?", "NextStage", "Later");
            Popup("ToSmartgrid", "The smart grid is waiting.", "NextStage");
        }

        #endregion

        #region Tutorial parts

        // A blinking tutorial: the two objects to join, the two cells to blink, the task pop-up at the start object.
        private static T Blink<T>(GameObject _root, Vector3Int _start, Vector3Int _target, Vector3Int _blinkStart, Vector3Int _blinkTarget, string _text)
            where T : TUT1010_ShowBlinking
        {
            // Named after the tutorial type, for example "TUT1012_BlinkAfterConnection".
            var tutorial = Obj(typeof(T).Name, _root).AddComponent<T>();
            tutorial.ObjectStart = Marker("ObjectStart", tutorial.gameObject, _start);
            tutorial.ObjectTarget = Marker("ObjectTarget", tutorial.gameObject, _target);
            tutorial.BlinkingStart = Marker("BlinkingStart", tutorial.gameObject, _blinkStart);
            tutorial.BlinkingTarget = Marker("BlinkingTarget", tutorial.gameObject, _blinkTarget);
            // The task box is placed through a T3010 added to the start marker, and its text is
            // tutorial/_text.
            tutorial.TaskPopUp = BoxAt(_text, tutorial.ObjectStart.gameObject.AddComponent<T3010_TilePosition>());
            // Every blinking task box has action recall turned on.
            tutorial.TaskPopUp.hasActionRecall = true;
            return tutorial;
        }

        private static TutorialStep Step(GameObject _parent, Vector3Int _start, Vector3Int _target, Vector3Int _blinkStart, Vector3Int _blinkTarget)
        {
            // The four marker fields are set through Set by their string names.
            var step = new TutorialStep();
            Set(step, "StartObjectPosition", Marker("StepStart", _parent, _start));
            Set(step, "TargetObjectPosition", Marker("StepTarget", _parent, _target));
            Set(step, "BlinkingStartPosition", Marker("StepBlinkStart", _parent, _blinkStart));
            Set(step, "BlinkingTargetPosition", Marker("StepBlinkTarget", _parent, _blinkTarget));
            return step;
        }

        // A click hint along the path from the start object to the target (TUT2020).
        private static void ClickHint(TileSet _t, GameObject _root, T1020_ObjectTile _startTile, Vector3Int _start, Vector3Int _target)
        {
            // EndTile is always the SMGW tile. _target only sets hintEndPos.
            var hint = Obj("PathClickHint", _root).AddComponent<TUT2020_ClickHintSender>();
            hint.StartTile = _startTile;
            hint.EndTile = _t.SMGW;
            hint.hintStartPos = _start;
            hint.hintEndPos = _target;
            // The unfinished connection tile is the TileSet's Connection tile.
            hint.connectionTileUnfinished = _t.Connection;
        }

        // A pop-up at the middle of the first finished connection of that network (TUT1021).
        private static TUT1021_TutorialConnectionPopUp ConnectionPopUp(GameObject _root, ConnectionType _type, string _text)
        {
            var popUp = Obj("ConnectionPopUp" + _type, _root).AddComponent<TUT1021_TutorialConnectionPopUp>();
            popUp.popUpConnectionType = _type;
            // The pop-up waits for encryption and shows at the connection's position.
            popUp.ShowOnlyAfterEncryption = true;
            popUp.showOnConnectionPosition = true;
            // No map position is passed.
            popUp.TutorialMapPopUp = BoxAt(_text, null, P5010_PopUpType.Info);
            return popUp;
        }

        // The connections a stage starts with: a tilemap of finished network tiles (Meter to SMGW).
        private static T SavedState<T>(TileSet _t, GameObject _root) where T : ST2010_StateLoader
        {
            var loader = Obj("SavedState", _root).AddComponent<T>();
            // The state tilemap sits on the loader's own object.
            loader.stateMap = loader.gameObject.AddComponent<Tilemap>();
            // Three LMN tiles, at (2,2), (3,2) and (4,2).
            foreach (Vector3Int cell in new[] { Cell(2, 2), Cell(3, 2), Cell(4, 2) }) loader.stateMap.SetTile(cell, _t.LMN[0]);
            // The connection tilemap comes from the M2020_SubTilemap found in the scene.
            loader.connectionMap = Object.FindObjectOfType<M2020_SubTilemap>().GetConnectionTilemap();
            return loader;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Every map cell here has z 0.
        /// </summary>
        private static Vector3Int Cell(int _x, int _y) => new Vector3Int(_x, _y, 0);

        private static Transform Marker(string _name, GameObject _parent, Vector3Int _cell)
        {
            GameObject go = Obj(_name, _parent);
            // CellToWorld gives the cell's origin corner, not its centre. This needs positionMap
            // to be set.
            go.transform.position = positionMap.CellToWorld(_cell);
            return go.transform;
        }

        /// <summary>
        /// A marker at the cell, with a T3010 added for placing pop-ups.
        /// </summary>
        private static T3010_TilePosition TilePos(string _name, GameObject _parent, Vector3Int _cell)
            => Marker(_name, _parent, _cell).gameObject.AddComponent<T3010_TilePosition>();

        private static SyvadexI18nReference Ref(string _section, string _line) => new SyvadexI18nReference { section = _section, line = _line };

        // A tutorial box at a map cell (or where the caller puts it); the text is tutorial/_line.
        private static P5021_TutorialMapPopUp BoxAt(string _line, T3010_TilePosition _at, P5010_PopUpType _type = P5010_PopUpType.Task)
        {
            // A null line gives an empty text reference, as State uses for its empty box.
            var popUp = new P5021_TutorialMapPopUp
            {
                i18n_text = _line == null ? new SyvadexI18nReference() : Ref("tutorial", _line),
                i18n_label = new SyvadexI18nReference(),
                popUpType = _type,
            };
            // The position is set through Set by its field name, and may be null for boxes that
            // are placed elsewhere.
            Set(popUp, "popUpPositionRef", _at);
            return popUp;
        }

        /// <summary>
        /// Registers the popup and returns a reference that only holds its name, so the two are
        /// linked by _name alone.
        /// </summary>
        private static P2020_TutorialDoozyPopUp TutorialPopUp(string _name, string _text, params string[] _answers)
        {
            Popup(_name, _text, _answers);
            return new P2020_TutorialDoozyPopUp { popUpName = _name };
        }

        // A Doozy popup prefab registered under its name: a text and a button per answer, accept
        // first, each named after the popup ("Stage2CompleteNext").
        private static GameObject Popup(string _name, string _text, params string[] _answers)
        {
            GameObject prefab = EngineHost.MakePrefab(_name);
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<UIPopup>();
            Text(_name + "Text", prefab, _text);
            // One button per answer, in the given order, each named after the popup plus the
            // answer.
            foreach (string answer in _answers) MakeButton(_name + answer, prefab, answer);
            // Registered in the Doozy popup database under _name, which is the name that popUpName
            // and the stage scores refer to.
            UIPopupDatabase.Add(_name, prefab);
            return prefab;
        }

        #endregion
    }
}
