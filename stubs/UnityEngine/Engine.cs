// Stands in for the Unity engine: the host's entry points (what the Unity player does around the scripts).
// PLACEHOLDER contract: bodies to be written with the engine stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        // A scene's builder: creates the scene's objects (the host's part). Application.LoadLevel and friends call it.
        public static void RegisterScene(string name, Action build) { }
        // The name of the scene last loaded.
        public static string CurrentScene { get { throw null; } }
        // Runs one frame of dt seconds (scaled by Time.timeScale for Time.deltaTime).
        public static void Tick(float dt) { }
        // Every live object, active or not (for the host's screen and lookups).
        public static IEnumerable<GameObject> Objects { get { throw null; } }
        // Delivers OnTriggerEnter (enter) or OnTriggerExit to the components of target, with other's collider.
        public static void SendTrigger(GameObject target, GameObject other, bool enter) { }
        // The touches that Input reports for the next frame.
        public static void SetTouches(params Touch[] touches) { }
        // Destroys every object, forgets the scenes and timers, and reloads PlayerPrefs from Application.persistentDataPath.
        public static void Reset() { }
    }
}
