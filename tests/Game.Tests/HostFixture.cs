// Test helper: a fresh engine with its own temporary PlayerPrefs folder, the host's scenes registered.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
            ClearStaticEvents();
            Host.Program.Start();
        }

        // Runs host commands, one a line; returns what they printed.
        protected static string Run(params string[] lines)
        {
            string output = "";
            foreach (string line in lines) output += Host.Commands.Execute(line) + "\n";
            return output;
        }

        // The stand-ins' static events and the push service's events keep the handlers of an earlier test's
        // (destroyed) objects, and Parse its user: a new process would start without them.
        static void ClearStaticEvents()
        {
            object push = UTNotifications.Manager.Instance;
            foreach (Type type in typeof(Soomla.Store.StoreEvents).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) && (field.IsStatic || type == push.GetType()))
                        field.SetValue(field.IsStatic ? null : push, null);
            Parse.ParseUser.LogOut();
        }

        public void Dispose()
        {
            UnityEngine.Engine.Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }
    }
}
