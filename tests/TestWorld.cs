using System;
using System.IO;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;

namespace Tests
{
    // Each test starts the example in a fresh world with its own copy of the StreamingAssets folder,
    // so settings and translations written by one test don't reach another.
    public static class TestWorld
    {
        private static readonly string Original = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        [ModuleInitializer]
        internal static void UseCopy() => EngineHost.StreamingAssetsPath = Copy();

        public static void Start()
        {
            EngineHost.StreamingAssetsPath = Copy();
            ExampleProgram.Start();
        }

        // Runs the commands as the example reads them and returns what they printed.
        public static string Run(params string[] _commands)
        {
            var output = new StringWriter();
            foreach (string command in _commands) ExampleProgram.Execute(command, output);
            return output.ToString();
        }

        private static string Copy()
        {
            string target = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "brirenix-tests-" + Guid.NewGuid().ToString("N"))).FullName;
            foreach (string file in Directory.GetFiles(Original, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, Path.GetRelativePath(Original, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            return target;
        }
    }
}
