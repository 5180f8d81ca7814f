/*
 * Each test starts the example with TestWorld.Start, drives it with command strings through
 * TestWorld.Run ("press", "type", "click", "wait", "show"), then checks scene objects looked up by
 * name and static game state. TestWorld.Start gives every test its own copy of the StreamingAssets
 * folder, so a translation saved in one test does not reach the next. The subjects are the
 * settings panel, the EULA window, language switching, the screensaver, the main scene's
 * animations and the start screen's colours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRENIX;
using FullSerializer;
using Syvadex.i18n;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using Parts = Example.ExampleScenes.StartSceneParts;

namespace Tests
{
    // Start-scene jobs (settings screen, EULA, language, screensaver), the main scene's animations
    // and the Syvadex colour helpers on the start screen.
    public class StartSceneTests
    {
        /// <summary>
        /// Last picks the newest object with the name, so after a scene reload the fresh copy wins
        /// over a leftover one; Last throws if no object has that name.
        /// </summary>
        private static GameObject Find(string _name) => EngineHost.AllGameObjects().Last(g => g.name == _name);

        [Fact]
        public void EditingASettingsRowSavesTheSettingAndStage6FollowsIt()
        {
            TestWorld.Start();
            // The counter is reset after opening the settings, so only events raised by the two
            // edits below are counted.
            int changes = 0;
            Action count = () => changes++;
            E1010_Events.OnSettingsChanged.Register(count);
            TestWorld.Run("press SettingsToggle");
            Assert.Equal("144", Find("secondsPerDay").GetComponent<TMP_InputField>().text);
            Assert.True(Find("stage6IsActive").GetComponent<Toggle>().isOn);
            changes = 0;

            // Two edits are expected to raise two events, yet typing "abc" leaves secondsPerDay at
            // 144 in the saved file.
            TestWorld.Run("press stage6IsActive", "type secondsPerDay abc");

            // Unregistering before the asserts means a failing assert cannot leave the counter
            // attached to the static event.
            E1010_Events.OnSettingsChanged.Unregister(count);
            Assert.Equal(2, changes);
            var saved = fsJson.Deserialize<G3021_Settings>(File.ReadAllText(Application.persistentDataPath + "/settings.json"));
            Assert.False(saved.stage6IsActive.Get());
            Assert.Equal(144, saved.secondsPerDay.Get());
            // With stage 6 switched off, its start button is hidden and stage 1 shows no stage-6
            // hint.
            Assert.False(Find("Stage6Button").activeSelf);
            TestWorld.Run("press Stage1Button");
            Assert.False(Find("Stage6Available").activeSelf);
        }

        [Fact]
        public void TheEulaShowsUntilAcceptedAndDeclineQuits()
        {
            TestWorld.Start();
            Assert.True(Find("EulaWindow").activeSelf);

            TestWorld.Run("press EulaAcceptButton");
            Assert.False(Find("EulaWindow").activeSelf);
            // Entering stage 1, restarting and waiting one second brings back the start scene; the
            // EULA stays hidden, so acceptance outlives the restart.
            TestWorld.Run("press Stage1Button", "press RestartButton", "wait 1");
            Assert.NotNull(Find("Stage1Button"));
            Assert.False(Find("EulaWindow").activeSelf);

            TestWorld.Start();
            TestWorld.Run("press EulaDeclineButton");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void ALanguageButtonSwitchesTheTextsAndEditModeSavesATranslation()
        {
            TestWorld.Start();
            Assert.Contains("text TaskHeader: Aufgabe", TestWorld.Run("show"));

            string shown = TestWorld.Run("press LanguageEnglishButton", "show");
            Assert.Contains("text TaskHeader: Task", shown);
            Assert.Contains("text EulaHeader: Description", shown);
            // Choosing English leaves the German button off, so only one language button is on at
            // a time.
            Assert.False(Find("LanguageGermanButton").GetComponent<SyvadexI18nLanguageButton>().IsOn);

            // In edit mode a text shows its key in square brackets instead of the translation.
            Assert.Contains("text EulaHeader: [popUps/descriptionHeader]", TestWorld.Run("press EditModeToggle", "show"));
            shown = TestWorld.Run("type TranslationInput Summary", "press SaveTranslationButton", "press EditModeToggle", "show");
            Assert.Contains("text EulaHeader: Summary", shown);
            // The saved translation is written to English.json in this test's copied folder.
            Assert.Contains("\"Summary\"", File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "i18n", "English.json")));
        }

        [Fact]
        public void TheScreensaverRedrawsTheClearedStartMapAndStartsOver()
        {
            TestWorld.Start();
            Tilemap map = M2010_TilemapKeeper.instance.GetBaseTilemap();
            // full is the tile count of the start map once it is completely drawn: the total
            // length of all chains.
            int full = Parts.Chains.Sum(c => c.length);
            var counts = new List<int>();
            for (int frame = 0; frame < 1000; frame++)
            {
                // One tile count is recorded per frame over 1000 frames.
                counts.Add(map.cellBounds.allPositionsWithin.Count(map.HasTile));
                // Whenever the map is complete, cell (2,1) must hold the first LMN tile.
                if (counts.Last() == full) Assert.Equal(Example.ExampleScenes.Tiles.LMN[0], map.GetTile(new Vector3Int(2, 1, 0)));
                EngineHost.Step();
            }

            Assert.Equal(0, counts[0]);
            // drawn is the first complete frame, cleared the first empty frame after it, again the
            // first frame after that with any tile. If the map is never completed, IndexOf returns
            // -1 and the next search throws.
            int drawn = counts.IndexOf(full), cleared = counts.IndexOf(0, drawn), again = counts.FindIndex(cleared, n => n > 0);
            Assert.True(drawn > 0 && cleared > drawn && again > cleared);
            // Between frames the count may rise by at most 4 tiles, so drawing is gradual, but it
            // may drop by up to full at once; with full = 20, a step from 20 to 0 passes.
            Assert.All(counts.Zip(counts.Skip(1)), p => Assert.InRange(p.Second - p.First, -full, 4));
            Assert.NotNull(Find("Walker1Flip").GetComponent<A1010_TileFlipAnimation>().newTileRenderer.sprite);
        }

        [Fact]
        public void AnAddedTileFlipsAndTheTreesStartAtRandom()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button", "click 2 1");

            var flip = Find("TileFlip").GetComponent<A1010_TileFlipAnimation>();
            var cell = new Vector3Int(2, 1, 0);
            Assert.True(flip.flipObject.activeSelf);
            // The flip object sits on the clicked cell and shows the sprite of the connection tile
            // placed there.
            Assert.True(M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(cell) == flip.flipObject.transform.position);
            Assert.Equal(M2010_TilemapKeeper.instance.GetConnectionTilemap().GetTile<Tile>(cell).sprite, flip.newTileRenderer.sprite);
            // Both tree animators must run at a speed between 0.8 and 1.1.
            Assert.All(new[] { "Tree1", "Tree2" }, t => Assert.InRange(Find(t).GetComponent<Animator>().speed, 0.8f, 1.1f));
        }

        [Fact]
        public void DayAndNightFollowTheClockAndTheSettings()
        {
            TestWorld.Start();
            // Sunset is set to begin at hour 11 and peak at hour 12.
            TestWorld.Run("press SettingsToggle", "type sunsetStart 11", "type sunsetZenith 12", "press Stage1Button");
            var cycle = Find("DayNight").GetComponent<A1030_DayNightCycle>();
            Assert.True(Find("ShopSign").activeSelf);
            Assert.False(Find("StreetLight").activeSelf);

            TestWorld.Run("wait 9");

            // After nine seconds the clock reads hour 12, the sunset zenith, and the sunset image
            // has reached its full colour.
            Assert.Equal(12, TS1020_TimeSystemModel.date.Hour);
            Assert.True(cycle.sunsetColor == cycle.img_sunset.color);
        }

        [Fact]
        public void TheNightStaysDarkBetweenItsZenithAndDawn()
        {
            TestWorld.Start();
            TestWorld.Run("press SettingsToggle", "type nightZenith 9", "type dawnStart 13", "press Stage1Button", "wait 2");
            var cycle = Find("DayNight").GetComponent<A1030_DayNightCycle>();

            // Two seconds in, the hour is 11, which lies between the night zenith (9) and dawn
            // (13), so the night image keeps its full colour.
            Assert.Equal(11, TS1020_TimeSystemModel.date.Hour);
            Assert.True(cycle.nightColor == cycle.img_night.color);
        }

        [Fact]
        public void TheSMGWIconMovesToItsTileAppearsAndItsPopUpHides()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button", "press SMGWAppearButton");
            var appear = Find("SMGWIcon").GetComponent<A1051_SMGWAppear>();
            Assert.Contains("text SMGWAppearText", TestWorld.Run("show"));

            // After 1.2 seconds the icon is anchored on the canvas point of its cell and plays its
            // appear state; 2.6 seconds later the pop-up is hidden.
            TestWorld.Run("wait 1.2");
            Assert.True(M2030_TilemapScreenSpaceTranslator.instance.CellToCanvas(Parts.SMGWCell) == appear.GetComponent<RectTransform>().anchoredPosition);
            Assert.Equal("anim_SMGWAppear", appear.SMGWAppearAnimator.currentStateName);

            TestWorld.Run("wait 2.6");
            Assert.False(Find("SMGWAppearPopUp").activeSelf);
        }

        [Fact]
        public void AClickedBirdSpinsAndHurriesAndAClickedButterflyChangesColour()
        {
            TestWorld.Start();
            TestWorld.Run("press Stage1Button");
            var bird = Find("Bird").GetComponent<A1071_ClickOnBirdAnimation>();
            var butterfly = Find("Butterfly").GetComponent<A1072_ClickOnButterflyAnimation>();
            Color before = butterfly.img_butterflyWingL.color;

            TestWorld.Run($"click {Parts.BirdCell.x} {Parts.BirdCell.y}");
            Assert.Equal("BirdSpin", bird.BirdAnimator.currentStateName);
            // Clicking the bird sets the flight animator's Speed parameter to the quick speed.
            Assert.Equal(bird.quickFlightSpeed, bird.FlightAnimator.GetFloat("Speed"));
            TestWorld.Run("wait 1", $"click {Parts.ButterflyCell.x} {Parts.ButterflyCell.y}", "wait 1");

            // Two seconds after the click, the flight speed is back to its default.
            Assert.Equal(bird.defaultFlightSpeed, bird.FlightAnimator.GetFloat("Speed"));
            Assert.True(before != butterfly.img_butterflyWingL.color);
            // The left wing's colour has changed, and the right wing's colour comes from the
            // butterfly's list of possible colours.
            Assert.Contains(butterfly.img_butterflyWingR.color, butterfly.possibleColors);
        }

        [Fact]
        public void TheColourHelpersTintTheStartScreen()
        {
            TestWorld.Start();
            var toggleImage = Find("SettingsToggle").GetComponent<Image>();
            Button accept = Find("EulaAcceptButton").GetComponent<Button>();
            Assert.True(Parts.BackgroundColor == Find("StartBackground").GetComponent<SpriteRenderer>().color);
            Assert.True(Parts.ButtonNormalColor == accept.GetComponent<Image>().color);
            Assert.True(Find("EulaDeclineButton").activeSelf);

            TestWorld.Run("press SettingsToggle");
            Assert.True(Find("SettingsPanel").activeSelf);
            // Right after the press the toggle has not yet reached the open colour; 0.3 seconds
            // later it has, so the colour fades in.
            Assert.True(Parts.SettingsOpenColor != toggleImage.color);
            TestWorld.Run("wait 0.3");
            Assert.True(Parts.SettingsOpenColor == toggleImage.color);

            accept.interactable = false;
            EngineHost.Step();
            // One frame after the button is made non-interactable, its image takes the disabled
            // colour and its label's alpha drops to 0.5.
            Assert.True(Parts.ButtonDisabledColor == accept.GetComponent<Image>().color);
            Assert.Equal(0.5f, accept.GetComponentInChildren<TextMeshProUGUI>().color.a);
        }
    }
}
