/*
 * Checks the base the game rests on: settings saved as JSON and read back with fsJson, the
 * tutorial pop-up manager and its sequences, and ComponentPool reuse. Settings tests write or
 * delete the files under Application.streamingAssetsPath and persistentDataPath and then call
 * TestWorld.Start or Load, so a file must be in place before the manager reads it. Pop-up tests
 * build their prefabs with EngineHost, register them in UIPopupDatabase under a name, and advance
 * the game with Step, RunSeconds or ClickUI.
 */
using System.IO;
using System.Linq;
using BRIRENIX;
using Doozy.Engine.Settings;
using Doozy.Engine.UI;
using FullSerializer;
using Syvadex.PATTERNS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Settings, pop-up managers and the pool the game rests on (issues 'Build' and 'Plug-ins').
    public class FoundationTests
    {
        /// <summary>
        /// The default copy in streaming assets, which the last settings test writes itself.
        /// </summary>
        private static string SettingsFile => Application.streamingAssetsPath + "/settings.json";
        /// <summary>
        /// Reads the player's own copy from persistentDataPath; it throws if that file does not
        /// exist, which fails the test.
        /// </summary>
        private static G3021_Settings Saved() => fsJson.Deserialize<G3021_Settings>(File.ReadAllText(Application.persistentDataPath + "/settings.json"));

        #region Settings
        [Fact]
        public void FirstRunCreatesTheSettingsFileWithTheDefaults()
        {
            // Deleted before Start so that Start finds no file and takes the first-run path;
            // File.Delete does not throw if the file is already gone.
            File.Delete(Path.Combine(EngineHost.StreamingAssetsPath, "settings.json"));
            TestWorld.Start();

            var saved = Saved();
            // A freshly created settings object gives the expected defaults, compared with the
            // saved copy field by field.
            G3021_Settings defaults = G3020_SettingsManager.instance.CreateNewSettings();
            Assert.Equal(defaults.popUpAutoHideTime.Get(), saved.popUpAutoHideTime.Get());
            Assert.Equal(defaults.secondsPerMinute.Get(), saved.secondsPerMinute.Get());
            Assert.Equal(defaults.stage6IsActive.label, saved.stage6IsActive.label);
        }

        [Fact]
        public void ASetSavesAndANewManagerLoadsItBack()
        {
            TestWorld.Start();
            G3020_SettingsManager.GetSettings().startYear.Set(2031);

            // Starting the example program again reads the saved file, so 2031 can only come back
            // if Set wrote it to disk.
            Example.ExampleProgram.Start(Application.persistentDataPath);

            Assert.Equal(2031, G3020_SettingsManager.GetSettings().startYear.Get());
        }

        [Fact]
        public void APlayerSavesToItsDataFolderNotIntoTheStreamingAssets()
        {
            TestWorld.Start();
            G3020_SettingsManager.GetSettings().startYear.Set(2031);

            // The set value reaches the player's copy only; no default copy may appear in
            // streaming assets.
            Assert.False(File.Exists(SettingsFile));
            Assert.Equal(2031, Saved().startYear.Get());
        }

        [Fact]
        public void ASetStillSavesWhenAManagerCouldNeitherLoadNorCreateSettings()
        {
            TestWorld.Start();
            var holder = new GameObject("NoSettings");
            // The holder is inactive while the component is added, so its startup runs only on
            // SetActive(true), after createIfCantLoad and path are set.
            holder.SetActive(false);
            var empty = holder.AddComponent<G3020_SettingsManager>();
            empty.createIfCantLoad = false;
            empty.path = "/missing.json";
            holder.SetActive(true);

            // GetSettings still reaches the manager Start built, so the set saves even though the
            // empty manager keeps null settings.
            G3020_SettingsManager.GetSettings().startYear.Set(2031);

            Assert.Null(empty.settings);
            Assert.Equal(2031, Saved().startYear.Get());
        }

        [Fact]
        public void OfTheDefaultAndTheLocalCopyTheNewerWins()
        {
            TestWorld.Start();
            G3021_Settings defaults = G3020_SettingsManager.instance.CreateNewSettings(), local = G3020_SettingsManager.instance.CreateNewSettings();
            defaults.startYear.SetWithoutSave(2000);
            local.startYear.SetWithoutSave(2001);

            // In the first case the local copy has the later changedDate and its 2001 wins; in the
            // second the defaults are later and their 2000 wins.
            foreach (var (defaultDate, localDate, expected) in new[] { ("20240101_000000", "20250101_000000", 2001), ("20250101_000000", "20240101_000000", 2000) })
            {
                defaults.changedDate = defaultDate;
                local.changedDate = localDate;
                File.WriteAllText(SettingsFile, fsJson.Serialize(defaults, true));
                File.WriteAllText(Application.persistentDataPath + "/settings.json", fsJson.Serialize(local, true));
                // A new manager with Load called directly, so each case reads both files written
                // just above.
                var manager = new GameObject().AddComponent<G3020_SettingsManager>();
                manager.Load();
                Assert.Equal(expected, manager.settings.startYear.Get());
            }
        }
        #endregion

        #region Pop-ups
        /// <summary>
        /// Builds a prefab carrying a UIPopup with a child button named Ok, registers it under the
        /// name, and returns pop-up data that names it.
        /// </summary>
        private static P2020_TutorialDoozyPopUp DoozyPopUp(string _name)
        {
            GameObject prefab = EngineHost.MakePrefab(_name);
            prefab.AddComponent<UIPopup>();
            EngineHost.MakePrefab("Ok", prefab).AddComponent<Button>();
            UIPopupDatabase.Add(_name, prefab);
            return new P2020_TutorialDoozyPopUp { popUpName = _name };
        }

        /// <summary>
        /// Showing means an instance exists and its object is active; a hidden pop-up whose
        /// instance was cleared counts as not showing.
        /// </summary>
        private static bool Showing(P2020_TutorialDoozyPopUp _popUp) => _popUp.popupInstance != null && _popUp.popupInstance.gameObject.activeSelf;

        [Fact]
        public void TheDoozyManagerShowsOnePopUpAtATimeAndHidesItAfterItsTime()
        {
            TestWorld.Start();
            EngineHost.Build(() => new GameObject("Tutorials").AddComponent<P2010_TutorialDoozyPopupManager>());
            P2020_TutorialDoozyPopUp first = DoozyPopUp("First"), second = DoozyPopUp("Second");

            first.Show();
            EngineHost.Step();
            Assert.True(Showing(first));
            second.Show();
            EngineHost.Step();
            // Showing the second pop-up must hide the first, so only one is on screen.
            Assert.True(first.hasHiddenPopUp);
            Assert.True(Showing(second));

            // Running one second past the auto-hide time must hide the second pop-up and clear its
            // instance.
            EngineHost.RunSeconds(G3020_SettingsManager.GetSettings().popUpAutoHideTime.Get() + 1);
            Assert.True(second.hasHiddenPopUp);
            Assert.Null(second.popupInstance);
        }

        [Fact]
        public void ASequenceShowsItsPopUpsOneAfterAnotherAsEachIsHidden()
        {
            TestWorld.Start();
            EngineHost.Build(() => new GameObject("Tutorials").AddComponent<P2010_TutorialDoozyPopupManager>());
            var sequence = new P2030_SequentialTutorialDoozyPopUps();
            sequence.popUps.AddRange(new[] { DoozyPopUp("One"), DoozyPopUp("Two") });

            sequence.Show();
            EngineHost.Step();
            Assert.True(Showing(sequence.popUps[0]));
            Assert.False(sequence.popUps[1].hasShownPopUp);

            // Clicking Ok hides the first pop-up, and that hiding is what makes the sequence show
            // the second.
            EngineHost.ClickUI("Ok");
            Assert.True(Showing(sequence.popUps[1]));
        }
        #endregion

        [Fact]
        public void ThePoolHandsOutNoRowTwice()
        {
            TestWorld.Start();
            GameObject prefab = EngineHost.MakePrefab("Row");
            prefab.AddComponent<Image>();
            var pool = new ComponentPool<Image>(prefab, new GameObject("Pool"));
            Image first = pool.GetPoolComponent();
            pool.GetPoolComponent();
            pool.PutAllBack();
            // Putting everything back twice must not list the same component twice as free.
            pool.PutAllBack();

            var handedOut = Enumerable.Range(0, 3).Select(_ => pool.GetPoolComponent()).ToList();

            // Three gets after the double put-back must give three different components, so no row
            // is handed out twice; the first one handed out earlier is among them.
            Assert.Equal(3, handedOut.Distinct().Count());
            Assert.Contains(first, handedOut);
        }
    }
}
