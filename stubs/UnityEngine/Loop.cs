// Stands in for the Unity engine: what the player loop hands the scripts: time, coroutine yields, asynchronous
// scene loads and touch input.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Time
    {
        internal static float now, fixedNow, delta;
        internal static bool inFixed; // inside FixedUpdate, deltaTime and time are the fixed step's
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float time => inFixed ? fixedNow : now;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        // Unscaled: the sum of the frames' dt (the stand-in's clock), not the wall clock.
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>(); // nested IEnumerators run inside
        internal object wait;
        internal float until;
        internal int frame; // the frame of the last yield
        internal bool done;
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string scene;
        internal int frame;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        internal static Touch[] current = new Touch[0], pending;
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
    }
}
