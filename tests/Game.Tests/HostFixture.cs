// Test helper: a fresh engine with its own temporary PlayerPrefs folder, the host's scenes registered.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class HostTest : IDisposable
    {
        protected readonly string dataPath;

        protected HostTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
            UnityEngine.Engine.Reset();
            Host.Program.Start();
        }

        // Runs host commands, one a line; returns what they printed.
        protected static string Run(params string[] lines)
        {
            string output = "";
            foreach (string line in lines) output += Host.Commands.Execute(line) + "\n";
            return output;
        }

        public void Dispose()
        {
            UnityEngine.Engine.Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }
    }
}
