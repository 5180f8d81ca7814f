/*
 * Each test builds small subclasses of the Syvadex pattern bases and drives them through
 * EngineHost. Its subjects are the game-object pool, the service locators, the singleton, the
 * categorised list, the bar chart labels and the CSharpName type helpers. The nested subclasses
 * only record what the bases pass them, such as a word, a letter or a footer count, so the tests
 * can read back what was built. Engine-bound tests call TestWorld.Start first; the locator and
 * type-name tests use no scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CP.ProChart;
using FullSerializer;
using Syvadex.Charts;
using Syvadex.PATTERNS;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The Syvadex patterns no game class uses yet, called as their callers would.
    public class SyvadexPatternsTests
    {
        #region Test-only subclasses
        /// <summary>
        /// Each initialiser stores the value the list base hands it, so Shown can rebuild the
        /// visible order as text.
        /// </summary>
        public class WordList : SearchableListModel<string> { }
        public class WordRow : ASearchableListEntryInitialiser<string> { public string word; public override void InitialiseEntry(string _content) => word = _content; }
        public class LetterHeader : ASearchableListHeaderInitialiser<char> { public char letter; public override void InitialiseHeader(char _category) => letter = _category; }
        public class CountFooter : ASearchableListFooterInitialiser<string> { public int count; public override void InitialiseFooter(string[] _entries) => count = _entries.Length; }

        // Words under a header per first letter, each group closed by a footer with its count.
        public class WordsByLetter : FillHeaderAndFooterList<string, WordList, char>
        {
            /// <summary>
            /// GroupBy keeps the order in which each first letter first appears, so apple, avocado
            /// and banana become a: [apple, avocado] and then b: [banana]. An empty word would
            /// throw on _word[0].
            /// </summary>
            protected override IEnumerable<KeyValuePair<char, List<string>>> CategoriseList()
                => model.CurrentList.GroupBy(_word => _word[0]).Select(_group => new KeyValuePair<char, List<string>>(_group.Key, _group.ToList()));
        }

        public class GameSingleton : SingletonMonoBehavior<GameSingleton>
        {
            public int inits;
            /// <summary>
            /// Counts Init calls after running the base Init; the tests expect exactly one per
            /// instance.
            /// </summary>
            protected override void Init() { base.Init(); inits++; }
        }

        /// <summary>
        /// Adds nothing to its base. A static member reached through this subclass is the same one
        /// as on StaticServiceLocator&lt;IComparable&gt;, which the service locator test relies on.
        /// </summary>
        public class AudioLocator : StaticServiceLocator<IComparable> { }

        // A bar chart's value labels showing each cell's value.
        public class BarValueLabels : SyvadexBarChartLabelManager<TextMeshProUGUI>
        {
            public BarChart chart;
            public ChartData2D data = new ChartData2D();
            /// <summary>
            /// Makes the base's protected value labels visible to the test.
            /// </summary>
            public List<TextMeshProUGUI> Values => valueLabels;
            protected override BarChart barChart => chart;
            protected override ChartData2D CurrentChartData => data;
            /// <summary>
            /// Only value labels get text; the axis setters do nothing, so the chart test checks
            /// value labels alone.
            /// </summary>
            protected override void SetValueLabel(TextMeshProUGUI _label, LabelPosition _position) => _label.text = _position.value.ToString();
            protected override void SetXAxisLabel(int _labelNumber, TextMeshProUGUI _label, LabelPosition _position) { }
            protected override void SetYAxisLabel(int _labelNumber, TextMeshProUGUI _label, LabelPosition _position) { }
        }
        #endregion

        private static GameObject Prefab<T>(string _name) where T : Component
        {
            GameObject prefab = EngineHost.MakePrefab(_name);
            prefab.AddComponent<T>();
            return prefab;
        }

        [Fact]
        public void TheGameObjectPoolHandsOutPreparedObjectsAndTakesThemBack()
        {
            TestWorld.Start();
            var poolParent = new GameObject("Effects");
            var pool = new GameObjectPool(2, EngineHost.MakePrefab("Effect"), poolParent);
            Transform target = new GameObject("Target").transform;

            // The pool is made with two objects but three are requested. All three must be
            // distinct and parented to the target, and only the third is active.
            GameObject[] taken = { pool.GetPoolGameObject(target), pool.GetPoolGameObject(target), pool.GetPoolGameObject(target) };
            Assert.Equal(3, taken.Distinct().Count());
            Assert.All(taken, _go => Assert.Same(target, _go.transform.parent));
            Assert.Equal(new[] { false, false, true }, taken.Select(_go => _go.activeSelf));

            // Returning an object with true deactivates it and moves it back under the pool
            // parent; the next request with no target gets that same object again.
            pool.PutPoolGameObjectBack(taken[2], true);
            Assert.False(taken[2].activeSelf);
            Assert.Same(poolParent.transform, taken[2].transform.parent);
            Assert.Same(taken[2], pool.GetPoolGameObject());
        }

        [Fact]
        public void AServiceLocatorHoldsItsOwnServiceAndAStaticOneSharesItPerType()
        {
            var first = new ServiceLocator<string>();
            var second = new ServiceLocator<string>();
            first.ProvideService("first");
            Assert.Equal("first", first.GetService());
            // Instance locators do not share their service, so the second one is still empty.
            Assert.Null(second.GetService());

            AudioLocator.ProvideService(42);
            Assert.Equal(42, StaticServiceLocator<IComparable>.GetService());
        }

        [Fact]
        public void ASingletonIsLoadedFromItsPrefabOrFoundInTheScene()
        {
            TestWorld.Start();
            // The prefab is registered at the resource path the singleton loads from when no
            // instance is in the scene.
            EngineHost.AddResource("Prefabs/Singletons/GameSingleton", Prefab<GameSingleton>("Prefab"));

            GameSingleton loaded = GameSingleton.Instance;
            EngineHost.Step();
            // The loaded instance is renamed after its type, not after the prefab, and Init has
            // run once after a frame.
            Assert.Equal("GameSingleton", loaded.name);
            Assert.Equal(1, loaded.inits);
            Object.Destroy(loaded.gameObject);
            EngineHost.Step();
            // Destroy takes effect at the end of the frame, so wasDestroyed is only checked after
            // a step.
            Assert.True(GameSingleton.wasDestroyed);

            GameSingleton placed = null;
            EngineHost.Build(() => placed = new GameObject("Placed").AddComponent<GameSingleton>());
            // An instance already placed in the scene is returned instead of a prefab load, it is
            // initialised once, and wasDestroyed is cleared.
            Assert.Same(placed, GameSingleton.Instance);
            EngineHost.Step();
            Assert.Equal(1, placed.inits);
            Assert.False(GameSingleton.wasDestroyed);
        }

        private static WordsByLetter Words(WordList _model, bool _withFooters)
        {
            WordsByLetter list = null;
            EngineHost.Build(() =>
            {
                list = new GameObject("Words").AddComponent<WordsByLetter>();
                list.model = _model;
                list.entryPrefab = Prefab<WordRow>("Row");
                list.headerPrefab = Prefab<LetterHeader>("Header");
                // Without a footer prefab the list shows headers and entries only.
                list.footerPrefab = _withFooters ? Prefab<CountFooter>("Footer") : null;
                list.headerPoolParent = new GameObject("Headers");
                list.footerPoolParent = new GameObject("Footers");
            });
            return list;
        }

        /// <summary>
        /// Reads the list's active children in order and writes each one as its word, its letter,
        /// or "#" plus its footer count.
        /// </summary>
        private static string Shown(WordsByLetter _list) => string.Join(" ", Enumerable.Range(0, _list.transform.childCount)
            .Select(i => _list.transform.GetChild(i).gameObject).Where(_go => _go.activeSelf)
            .Select(_go => _go.GetComponent<WordRow>()?.word ?? _go.GetComponent<LetterHeader>()?.letter.ToString() ?? "#" + _go.GetComponent<CountFooter>().count));

        [Fact]
        public void ACategorisedListShowsHeadersEntriesAndFootersAndRebuildsOnChange()
        {
            TestWorld.Start();
            var model = ScriptableObject.CreateInstance<WordList>();
            model.SetList(new[] { "apple", "avocado", "banana" });
            WordsByLetter list = Words(model, true);
            // Footers carry their group sizes: 2 for a, 1 for b.
            Assert.Equal("a apple avocado #2 b banana #1", Shown(list));
            Assert.Equal("a apple avocado b banana", Shown(Words(model, false)));

            model.SetList(new[] { "cherry" });
            // Changing the model's list rebuilds the list on its own, without a further call.
            Assert.Equal("c cherry #1", Shown(list));
            // GetComponentsInChildren with true also counts inactive headers; only headers that
            // were initialised have a non-default letter.
            Assert.Equal(2, list.headerPoolParent.GetComponentsInChildren<LetterHeader>(true).Count(_h => _h.letter != default));
        }

        [Fact]
        public void EachCellOfAChartWithSeveralRowsShowsItsOwnValueLabel()
        {
            TestWorld.Start();
            var chartObject = new GameObject("Chart");
            chartObject.AddComponent<RectTransform>();
            var labels = chartObject.AddComponent<BarValueLabels>();
            labels.chart = chartObject.AddComponent<BarChart>();
            labels.labelTemplate = labels.xAxisLabelTemplate = labels.yAxisLabelTemplate = Prefab<TextMeshProUGUI>("Label");
            labels.valueAxisLabelParent = labels.xAxisLabelParent = labels.yAxisLabelParent = chartObject.transform;
            for (int row = 0; row < 2; row++)
                for (int column = 0; column < 3; column++)
                    labels.data[row, column] = row * 3 + column + 1;
            labels.chart.SetValues(ref labels.data);

            EngineHost.Step();

            // Sorting makes the check independent of label order; single-digit texts sort the same
            // as their numbers.
            var shown = labels.Values.Where(_label => _label.gameObject.activeSelf).Select(_label => _label.text).OrderBy(_text => _text);
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, shown);
        }

        [Fact]
        public void CSharpNameGivesTheTypeAsWrittenInCSharp()
        {
            Type type = typeof(Dictionary<int, List<string>>);
            // Generic arguments use C# keywords with no space after the comma. true adds
            // namespaces, and a second true turns every non-identifier character into an
            // underscore.
            Assert.Equal("Dictionary<int,List<string>>", type.CSharpName());
            Assert.Equal("System.Collections.Generic.Dictionary<int,System.Collections.Generic.List<string>>", type.CSharpName(true));
            Assert.Equal("System_Collections_Generic_Dictionary_int_System_Collections_Generic_List_string__", type.CSharpName(true, true));
            // A nested type is written with its declaring type and a dot.
            Assert.Equal("Environment.SpecialFolder", typeof(Environment.SpecialFolder).CSharpName());
            Assert.True(type.IsGenericType() && !type.IsAbstract() && typeof(IComparable).IsInterface());
        }
    }
}
