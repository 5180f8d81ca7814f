// The start scene's jobs (settings screen, EULA, language buttons and translation editing, the
// screensaver map) and the main scene's animated objects, with the Syvadex colour helpers they use.
using BRIRENIX;
using BRIRENIX.VIEW;
using Doozy.Engine.UI;
using Syvadex.GameSettings;
using Syvadex.i18n;
using Syvadex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace Example
{
    public static partial class ExampleScenes
    {
        /// <summary>
        /// Implements the partial start-scene hook by handing the canvas straight to Build.
        /// </summary>
        static partial void StartSceneJobs(GameObject _canvas) => StartSceneParts.Build(_canvas);
        /// <summary>
        /// Implements the partial animations hook, passing only the canvas on to the main-scene
        /// builder.
        /// </summary>
        static partial void Animations(TileSet _tiles, GameObject _canvas) => StartSceneParts.Animations(_canvas);

        // Nested, so its helpers keep clear of the other areas' names.
        public static class StartSceneParts
        {
            // The screensaver's picture: chains of network tiles with an empty tile at each end.
            public static readonly (int x, int y, int length)[] Chains = { (1, 1, 4), (6, 3, 4), (1, 5, 5) };
            // Cells just outside the level map, where the bird and the butterfly sit.
            public static readonly Vector3Int BirdCell = new Vector3Int(12, 6, 0), ButterflyCell = new Vector3Int(-1, 0, 0);
            /// <summary>
            /// The target cell for the pop-up icon's move, assigned as its tileCoordinate in
            /// SMGWAppear.
            /// </summary>
            public static readonly Vector3Int SMGWCell = new Vector3Int(4, 3, 0);
            /// <summary>
            /// SettingsOpenColor tints the settings toggle when on, the two button colours are the
            /// EULA buttons' normal and disabled states, and BackgroundColor tints the screensaver
            /// background sprite.
            /// </summary>
            public static readonly Color SettingsOpenColor = new Color(0.2f, 0.6f, 1f), ButtonNormalColor = new Color(0.9f, 0.9f, 0.9f),
                ButtonDisabledColor = new Color(0.3f, 0.3f, 0.3f), BackgroundColor = new Color(0.3f, 0.7f, 0.3f);

            #region Start scene

            /// <summary>
            /// The EULA window is made first because Language puts its translated header inside it
            /// and Eula puts both buttons there; only then are the buttons and header wired to
            /// their components.
            /// </summary>
            public static void Build(GameObject _canvas)
            {
                GameObject eulaWindow = UiObj("EulaWindow", _canvas);
                SettingsScreen(_canvas);
                Language(_canvas, eulaWindow);
                Eula(_canvas, eulaWindow);
                Screensaver(Tiles);
            }

            // Stage 6 follows its setting; a toggle opens the settings panel, whose view makes a row per setting.
            private static void SettingsScreen(GameObject _canvas)
            {
                // Transform.Find only searches direct children, so the canvas must already hold a
                // child called exactly "Stage6Button"; if it does not, Find returns null and
                // reading .gameObject throws.
                Obj("Stage6Selection", _canvas).AddComponent<ST3030_Stage6SetStage6SelectionActive>().stage6Selection =
                    _canvas.transform.Find("Stage6Button").gameObject;

                GameObject panel = UiObj("SettingsPanel", _canvas);
                // The panel starts hidden; it only appears when the settings toggle switches it
                // on.
                panel.SetActive(false);
                var view = panel.AddComponent<G3030_SettingsView>();
                view.elementParent = panel.transform;
                // Each row prefab gets its input component before it is handed to the view, so
                // every row the view makes from it carries its own input.
                var boolRow = SettingRow<SyvadexGameSettingsViewElementBool>("BoolRow");
                boolRow.tgl_input = boolRow.gameObject.AddComponent<Toggle>();
                view.boolRowPrefab = boolRow.gameObject;
                var intRow = SettingRow<SyvadexGameSettingsViewElementInt>("IntRow");
                intRow.inp_InputField = intRow.gameObject.AddComponent<TMP_InputField>();
                view.intRowPrefab = intRow.gameObject;
                var floatRow = SettingRow<SyvadexGameSettingsViewElementFloat>("FloatRow");
                floatRow.inp_InputField = floatRow.gameObject.AddComponent<TMP_InputField>();
                view.floatRowPrefab = floatRow.gameObject;

                GameObject open = UiObj("SettingsToggle", _canvas);
                // Both colours are assets because the setter and switcher fields take
                // Blueprint_Color, and the image starts in the grey inactive colour to match the
                // toggle's initial off state.
                Blueprint_Color inactive = ColorAsset(new Color(0.5f, 0.5f, 0.5f)), active = ColorAsset(SettingsOpenColor);
                open.AddComponent<Image>().color = inactive.color;
                var colorSetter = open.AddComponent<UISetColorOfGraphicElement>();
                Set(colorSetter, "color", inactive);
                // The animated colour component gets a 0.3 second duration.
                Set(open.AddComponent<UIAnimateColorOfGraphicElement>(), "animationDuration", 0.3f);
                // The colour switcher holds both assets and the setter it drives, and the
                // multi-switcher below pairs it with the panel.
                var colorSwitcher = open.AddComponent<UIColorSwitcher>();
                Set(colorSwitcher, "activeColor", active);
                Set(colorSwitcher, "inactiveColor", inactive);
                Set(colorSwitcher, "elementToSet", colorSetter);
                var switcher = open.AddComponent<UIMultiColorAndGameobjectSwitcher>();
                Set(switcher, "objectsToActivate", new[] { panel });
                Set(switcher, "colorSwitchers", new[] { colorSwitcher });
                // The toggle's new bool goes straight to switcher.SetActive, the one call that
                // reaches both the panel and the colour switcher.
                open.AddComponent<Toggle>().onValueChanged.AddListener(switcher.SetActive);
            }

            // A settings row prefab: the row's component and input on its root, its label in a child.
            private static E SettingRow<E>(string _name) where E : MonoBehaviour
            {
                // The row root and its label both get a RectTransform so they can sit in UI
                // layout.
                GameObject row = EngineHost.MakePrefab(_name);
                row.AddComponent<RectTransform>();
                GameObject label = EngineHost.MakePrefab("Label", row);
                label.AddComponent<RectTransform>();
                var element = row.AddComponent<E>();
                // The label text lives on the child, while the element component stays on the
                // root.
                Set(element, "txt_label", label.AddComponent<TextMeshProUGUI>());
                return element;
            }

            // The licence window's buttons: accept, and decline only where an app may quit.
            private static void Eula(GameObject _canvas, GameObject _window)
            {
                var eula = Obj("Eula", _canvas).AddComponent<G1020_Eula>();
                eula.eulaWindow = _window;
                Button accept = MakeButton("EulaAcceptButton", _window, "Accept"), decline = MakeButton("EulaDeclineButton", _window, "Decline");
                accept.onClick.AddListener(eula.Accept);
                decline.onClick.AddListener(eula.Decline);
                // The platform component sits on the decline button's own object, so only that
                // button depends on the platform.
                var platforms = decline.gameObject.AddComponent<ActivateObjectDependingOnPlatform>();
                // Windows and macOS are the two platform flags set to true.
                platforms.windows = platforms.macOS = true;
                foreach (Button button in new[] { accept, decline })
                {
                    // Both buttons get the same colour set: normal 0.9 grey, pressed 0.6 grey,
                    // disabled 0.3 grey, each as a new asset.
                    var colors = button.gameObject.AddComponent<UISetColorsOfButton>();
                    // GetComponentInChildren returns the first TextMeshProUGUI on the button or
                    // below it, so only that one text is recoloured.
                    Set(colors, "buttonContent", new Graphic[] { button.GetComponentInChildren<TextMeshProUGUI>() });
                    Set(colors, "colorNormal", ColorAsset(ButtonNormalColor));
                    Set(colors, "colorPressed", ColorAsset(new Color(0.6f, 0.6f, 0.6f)));
                    Set(colors, "colorDisabled", ColorAsset(ButtonDisabledColor));
                }
            }

            // The translation tables, German and English buttons in a group, translated texts (the EULA
            // header's through an identifier), and the edit mode whose on state edits that translation.
            private static void Language(GameObject _canvas, GameObject _eulaWindow)
            {
                // The translation host is a root object with no parent.
                Obj("I18n").AddComponent<SyvadexI18n>();
                var group = UiObj("LanguageButtons", _canvas).AddComponent<SyvadexI18nLanguageButtonGroup>();
                // One button per language, all children of the group object and linked back to the
                // group.
                foreach (SystemLanguage language in new[] { SystemLanguage.German, SystemLanguage.English })
                {
                    GameObject go = UiObj("Language" + language + "Button", group.gameObject);
                    var button = go.AddComponent<SyvadexI18nLanguageButton>();
                    button.languageToSet = language;
                    button.OnStateTint = Color.white;
                    button.OffStateTint = new Color(0.5f, 0.5f, 0.5f);
                    Set(button, "graphic", go.AddComponent<Image>());
                    Set(button, "group", group);
                    // Only the German button starts on, so exactly one button in the group begins
                    // selected.
                    Set(button, "isOn", language == SystemLanguage.German);
                }
                // The task header names its section and line directly, while the EULA header below
                // goes through an identifier asset.
                I18n("TaskHeader", _canvas).SetSectionAndLine("popUps", "taskHeader");

                // A single identifier serves as both the holder's default and its current
                // identifier, so the header and the editor below read and write the same entry.
                var identifier = ScriptableObject.CreateInstance<SyvadexTranslationIdentifier>();
                Set(identifier, "section", "popUps");
                Set(identifier, "line", "descriptionHeader");
                var holder = ScriptableObject.CreateInstance<SyvadexTranslationIdentifierHolder>();
                Set(holder, "defaultIdentifier", identifier);
                Set(holder, "translationIdentifier", identifier);
                // The identifier component goes onto the same object that I18n returned for the
                // EULA header.
                Set(I18n("EulaHeader", _eulaWindow).gameObject.AddComponent<SyvadexI18nTextFromIdentifier>(), "identifier", holder);

                GameObject toggle = UiObj("EditModeToggle", _canvas);
                toggle.AddComponent<Image>();
                var editMode = toggle.AddComponent<SyvadexI18nEditModeToggle>();
                editMode.OffState = UiObj("EditModeOff", toggle);
                // The editor is made under the canvas, not under the toggle, so it is not a child
                // of the toggle's own object.
                editMode.OnState = UiObj("TranslationEditor", _canvas);
                // The asset's inspector: the typed text goes into the identifier, the button saves it.
                UiObj("TranslationInput", editMode.OnState).AddComponent<TMP_InputField>().onValueChanged.AddListener(_text => Set(identifier, "text", _text));
                // Typing only changes the identifier's text; SaveTranslation runs when the save
                // button is pressed.
                MakeButton("SaveTranslationButton", editMode.OnState, "Save").onClick.AddListener(identifier.SaveTranslation);
            }

            // The start map (its own tilemap keeper) whose base layer the screensaver clears and redraws.
            private static void Screensaver(TileSet _t)
            {
                // The start grid is a root object with hexagonal cells, and CellToWorld on its
                // tilemaps follows that layout.
                GameObject grid = Obj("StartGrid");
                grid.AddComponent<Grid>().cellLayout = GridLayout.CellLayout.Hexagon;
                var keeper = grid.AddComponent<M2010_TilemapKeeper>();
                keeper.PositionTilemap = Obj("PositionTilemap", grid).AddComponent<Tilemap>();
                var map = Obj("StartMap", grid).AddComponent<M2020_SubTilemap>();
                // The sub-map is registered in the keeper's list, and the keeper's position
                // tilemap is what the main-scene animations later read through FindObjectOfType.
                keeper.subTilemaps.Add(map);
                foreach (string layer in new[] { "Base", "Object", "Connection", "Decoration" })
                    Set(map, layer + "Map", Obj(layer, map.gameObject).AddComponent<Tilemap>());
                Tilemap chains = map.GetBaseTilemap();
                // Chain c uses network c, so Chains must hold no more entries than this
                // three-element array; each middle cell takes the first tile of its network.
                T1010_ConnectionTile[][] networks = { _t.LMN, _t.HAN, _t.WAN };
                // For example, chain (1, 1, 4) fills x = 1..4 on row 1: x = 1 and x = 4 get the
                // empty tile and x = 2 and 3 get LMN[0]; chain (1, 5, 5) gives three WAN[0] cells
                // from x = 2 to 4.
                for (int c = 0; c < Chains.Length; c++)
                    for (int i = 0; i < Chains[c].length; i++)
                        chains.SetTile(new Vector3Int(Chains[c].x + i, Chains[c].y, 0),
                            i == 0 || i == Chains[c].length - 1 ? _t.Empty : (TileBase)networks[c][0]);

                GameObject background = Obj("StartBackground", grid);
                background.AddComponent<SpriteRenderer>();
                background.AddComponent<UISetColorOfSpriteElement>().Color = ColorAsset(BackgroundColor);

                var saver = grid.AddComponent<G2010_Screensaver>();
                // The screensaver works on the base tilemap that the chains were just drawn on.
                saver.tilemap = chains;
                saver.SecondsPerStep = 0.25f;
                // The four tile flips are built by TileFlip, each as its own root object with a
                // hidden flip child.
                saver.Animations = new[] { TileFlip("Walker1Flip"), TileFlip("Walker1EndFlip"), TileFlip("Walker2Flip"), TileFlip("Walker2EndFlip") };
            }

            #endregion

            #region Main scene animations

            public static void Animations(GameObject _canvas)
            {
                // The returned animation is not kept; the object stays in the scene under the name
                // "TileFlip".
                TileFlip("TileFlip");
                DayNight();
                foreach (string tree in new[] { "Tree1", "Tree2" })
                {
                    var animator = Obj(tree).AddComponent<Animator>();
                    animator.Play("anim_TreeSway");
                    animator.gameObject.AddComponent<A1040_RandomizeStart>();
                }
                // FindObjectOfType returns null when no keeper is loaded, so the grid from
                // Screensaver or another keeper must exist before this runs; which keeper it picks
                // when there are several is not set here.
                Tilemap position = Object.FindObjectOfType<M2010_TilemapKeeper>().PositionTilemap;
                Bird(position.CellToWorld(BirdCell));
                Butterfly(position.CellToWorld(ButterflyCell));
                SMGWAppear(_canvas);
            }

            /// <summary>
            /// Builds a flip object holding an old and a new tile renderer as children, and leaves
            /// it inactive until the animation shows it.
            /// </summary>
            private static A1010_TileFlipAnimation TileFlip(string _name)
            {
                GameObject go = Obj(_name);
                var flip = go.AddComponent<A1010_TileFlipAnimation>();
                flip.animator = go.AddComponent<Animator>();
                flip.flipObject = Obj(_name + "Tile", go);
                flip.oldTileRenderer = Obj("OldTile", flip.flipObject).AddComponent<SpriteRenderer>();
                flip.newTileRenderer = Obj("NewTile", flip.flipObject).AddComponent<SpriteRenderer>();
                flip.flipObject.SetActive(false);
                return flip;
            }

            // Overlays tinted by the hour; a shop sign lit 11-19 h and a street light 20-6 h.
            private static void DayNight()
            {
                var cycle = Obj("DayNight").AddComponent<A1030_DayNightCycle>();
                cycle.img_sunset = Obj("Sunset", cycle.gameObject).AddComponent<SpriteRenderer>();
                cycle.img_night = Obj("Night", cycle.gameObject).AddComponent<SpriteRenderer>();
                // The base colour is fully transparent; the sunset overlay runs from alpha 0.2 to
                // 0.5, the night overlay from 0.2 to 0.6.
                cycle.startColor = new Color(1, 1, 1, 0);
                cycle.sunsetStartColor = new Color(1, 0.7f, 0.3f, 0.2f);
                cycle.sunsetColor = new Color(1, 0.4f, 0.1f, 0.5f);
                cycle.nightStartColor = new Color(0, 0, 0.3f, 0.2f);
                cycle.nightColor = new Color(0, 0, 0.2f, 0.6f);
                // Each entry becomes a child object with its on and off hours; the street light's
                // 20 to 6 spans midnight.
                foreach (var (light, on, off) in new[] { ("ShopSign", 11, 19), ("StreetLight", 20, 6) })
                    cycle.nightCycleObjects.Add(new A1030_DayNightCycle.NightCycleObject { go_ObjectToSet = Obj(light, cycle.gameObject), onTime = on, offTime = off });
                // Index 0 is the shop sign because it comes first in the array above.
                cycle.nightCycleObjects[0].go_ObjectToSet.AddComponent<TextMeshPro>().text = "OPEN";
            }

            private static void Bird(Vector3 _position)
            {
                // The bird is a child of the flight object, so the flight animator moves the whole
                // group while the bird animator plays on the child.
                GameObject flight = Obj("BirdFlight");
                flight.transform.position = _position;
                GameObject bird = Obj("Bird", flight);
                bird.AddComponent<BoxCollider2D>();
                var click = bird.AddComponent<A1071_ClickOnBirdAnimation>();
                click.BirdAnimator = bird.AddComponent<Animator>();
                click.FlightAnimator = flight.AddComponent<Animator>();
            }

            private static void Butterfly(Vector3 _position)
            {
                GameObject butterfly = Obj("Butterfly");
                butterfly.transform.position = _position;
                butterfly.AddComponent<BoxCollider2D>();
                var click = butterfly.AddComponent<A1072_ClickOnButterflyAnimation>();
                // Three wing colours are added to the list: yellow, blue and red.
                click.possibleColors.AddRange(new[] { new Color(1, 0.9f, 0.2f), new Color(0.3f, 0.5f, 1f), Color.red });
                click.img_butterflyWingL = Obj("WingL", butterfly).AddComponent<SpriteRenderer>();
                click.img_butterflyWingR = Obj("WingR", butterfly).AddComponent<SpriteRenderer>();
            }

            // A pop-up whose SMGW icon moves to the SMGW's tile and appears there; its button stands for
            // the animation event that starts the move.
            private static void SMGWAppear(GameObject _canvas)
            {
                GameObject popUpObject = UiObj("SMGWAppearPopUp", _canvas);
                var popUp = popUpObject.AddComponent<UIPopup>();
                // The pop-up is kept after hiding so the button can show it again.
                popUp.DestroyAfterHide = false;
                popUpObject.SetActive(false);
                UiObj("SMGWAppearText", popUpObject).AddComponent<TextMeshProUGUI>().text = "Smart Meter Gateway";
                GameObject icon = UiObj("SMGWIcon", popUpObject);
                var appear = icon.AddComponent<A1051_SMGWAppear>();
                appear.SMGWAppearAnimator = icon.AddComponent<Animator>();
                appear.UIPopup = popUp;
                appear.tileCoordinate = SMGWCell;
                appear.animDuration = 1f;
                Button button = MakeButton("SMGWAppearButton", _canvas, "SMGW");
                // UnityEvent listeners run in the order they were added, so the pop-up is shown
                // before the icon's move starts.
                button.onClick.AddListener(popUp.Show);
                button.onClick.AddListener(appear.MoveTile);
            }

            #endregion

            /// <summary>
            /// Every call makes a new asset, so the same colour requested twice gives two separate
            /// instances; for example the EULA loop makes three per button.
            /// </summary>
            private static Blueprint_Color ColorAsset(Color _color)
            {
                var asset = ScriptableObject.CreateInstance<Blueprint_Color>();
                asset.color = _color;
                return asset;
            }
        }
    }
}
