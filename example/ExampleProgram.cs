// The start: does Unity's part. Registers the scenes, makes the scene manager (which loads the start
// scene), runs the frame loop and reads commands from standard input until `quit` or end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BRIRENIX;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace Example
{
    public static class ExampleProgram
    {
        public const int FramesBetweenCommands = 5;
        private const string Usage = "commands: click X Y | press NAME | type NAME TEXT | wait SECONDS | show | quit";

        public static void Main()
        {
            // As a player's data folder, it keeps PlayerPrefs (the EULA acceptance) from one start to the next.
            Start(Path.Combine(AppContext.BaseDirectory, "PersistentData"));
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Execute(line, Console.Out)) break;
            }
        }

        // A fresh world with the scenes registered; the start scene is loaded once this returns.
        public static void Start(string _persistentDataPath = null)
        {
            EngineHost.Reset();
            if (_persistentDataPath != null) EngineHost.PersistentDataPath = _persistentDataPath;
            ExampleScenes.Register();
            ExampleScenes.BuildPersistent();
            EngineHost.Step(FramesBetweenCommands);
        }

        // Runs one command, then a few frames; false after `quit` or Application.Quit.
        public static bool Execute(string _command, TextWriter _output)
        {
            string[] words = _command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "click":
                        string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        Click(new Vector3Int(int.Parse(xy[0]), int.Parse(xy[1]), 0), _output);
                        break;
                    case "press":
                        if (!EngineHost.ClickUI(rest)) _output.WriteLine("no active UI element " + rest);
                        break;
                    case "type":
                        string[] nameText = rest.Split(' ', 2);
                        if (!EngineHost.TypeText(nameText[0], nameText.Length > 1 ? nameText[1] : "")) _output.WriteLine("no active input field " + nameText[0]);
                        break;
                    case "wait":
                        EngineHost.RunSeconds(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        Show(_output);
                        break;
                    default:
                        _output.WriteLine(Usage);
                        return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                _output.WriteLine(Usage);
                return true;
            }
            EngineHost.Step(FramesBetweenCommands);
            return !EngineHost.QuitRequested;
        }

        // A mouse click on the cell's centre; the game's own input handling finds the tile.
        private static void Click(Vector3Int _cell, TextWriter _output)
        {
            if (M2010_TilemapKeeper.instance == null)
            {
                _output.WriteLine("no map");
                return;
            }
            EngineHost.ClickWorld(M2010_TilemapKeeper.GetPositionTilemap().CellToWorld(_cell));
        }

        // The active map's tiles by cell (top row first) and layer, then each active text with its object's name.
        public static void Show(TextWriter _output)
        {
            M2020_SubTilemap subTilemap = M2010_TilemapKeeper.instance == null ? null : M2010_TilemapKeeper.instance.GetCurrentSubTilemap();
            if (subTilemap == null) _output.WriteLine("map: none");
            else
            {
                _output.WriteLine("map " + subTilemap.gameObject.name + ":");
                var cells = new SortedDictionary<(int row, int x), string>();
                foreach (Tilemap map in subTilemap.GetTilemaps())
                    foreach (Vector3Int cell in map.cellBounds.allPositionsWithin)
                    {
                        TileBase tile = map.GetTile(cell);
                        if (tile == null) continue;
                        var key = (-cell.y, cell.x);
                        cells[key] = (cells.TryGetValue(key, out string s) ? s + " " : "") + map.gameObject.name + "=" + tile.name;
                    }
                foreach (var cell in cells) _output.WriteLine($"  {cell.Key.x},{-cell.Key.row} {cell.Value}");
            }

            foreach (GameObject go in EngineHost.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                TMP_Text tmpText = go.GetComponent<TMP_Text>();
                if (tmpText != null && tmpText.enabled) _output.WriteLine($"text {go.name}: {tmpText.text}");
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled) _output.WriteLine($"text {go.name}: {text.text}");
            }
        }
    }
}
