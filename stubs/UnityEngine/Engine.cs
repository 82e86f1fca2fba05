// Stands in for the Unity engine: the player loop and the host's entry points (what the Unity player does around
// the scripts): scenes, frames, trigger and touch delivery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, string), MethodInfo> methods = new Dictionary<(Type, string, string), MethodInfo>();
        static string pendingLoad;
        static bool inFrame;
        static int depth; // > 0 while a script runs
        internal static int frame;
        static readonly MainThread main = new MainThread();

        // Scripts run as tasks of this scheduler, so a task continuation that a script asks for (ContinueWith) is
        // queued here and runs on the engine's thread at the start of the next frame, as on Unity's main thread.
        sealed class MainThread : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool queued) => !queued && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
            public void Run(Action a)
            {
                if (Current == this) a();
                else
                {
                    var t = new Task(a);
                    t.RunSynchronously(this);
                    if (t.IsFaulted) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(t.Exception.InnerException);
                }
            }
            public void Drain()
            {
                for (Task t; ; )
                {
                    lock (queue) if (!queue.TryDequeue(out t)) return;
                    // A task's exception is logged as a script's is, as Unity logs one thrown in a callback.
                    if (TryExecuteTask(t) && t.IsFaulted) Debug.LogError(t.Exception.InnerException);
                }
            }
        }

        // A scene's builder: creates the scene's objects (the host's part). Application.LoadLevel and friends call it.
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        // The name of the scene last loaded.
        public static string CurrentScene { get; private set; }
        // Every live object in the scene, active or not (for the host's screen and lookups).
        public static IEnumerable<GameObject> Objects => all.Where(g => !g.Root.asset).ToArray();
        // The last URL given to Application.OpenURL (the device would open it).
        public static string OpenedURL { get; internal set; }
        // A prefab: an object outside the scene whose scripts do not run; Instantiate makes live copies of it.
        public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };
        // The touches that Input reports during the next frame.
        public static void SetTouches(params Touch[] touches) => Input.pending = touches;

        // Delivers OnTriggerEnter (enter) or OnTriggerExit to the scripts of target, with other's collider
        // (a BoxCollider is added to other if it has none); nothing when either collider is disabled.
        public static void SendTrigger(GameObject target, GameObject other, bool enter)
        {
            if (!target.activeInHierarchy) return;
            Collider collider = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
            // A disabled collider meets nothing.
            Collider[] own = target.GetComponents<Collider>();
            if (!collider.enabled || own.Length > 0 && own.All(c => !c.enabled)) return;
            foreach (var c in target.comps.ToArray())
                if (c is MonoBehaviour) Call(c, enter ? "OnTriggerEnter" : "OnTriggerExit", collider);
            AfterHostCall();
        }

        // Runs one frame of dt seconds (scaled by Time.timeScale for Time.deltaTime).
        public static void Tick(float dt)
        {
            inFrame = true;
            try
            {
                frame++;
                Time.unscaledDeltaTime = dt;
                Time.realtimeSinceStartup += dt;
                Time.delta = dt * Time.timeScale;
                Time.now += Time.delta;
                Input.current = Input.pending ?? new Touch[0];
                Input.pending = null;
                main.Drain();
                foreach (var op in loads.ToArray())
                    if (op.frame < frame)
                    {
                        if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
                        loads.Remove(op);
                        LoadNow(op.scene);
                        op.progress = 1;
                        op.isDone = true;
                    }
                // Scripts that a Start creates start in the same pass, before the frame's first Update.
                for (var due = Unstarted(); due.Count > 0; due = Unstarted())
                    foreach (var b in due)
                        if (b.live && !b.started) { b.started = true; Call(b, "Start"); }
                Time.inFixed = true;
                while (Time.fixedNow + Time.fixedDeltaTime <= Time.now)
                {
                    Time.fixedNow += Time.fixedDeltaTime;
                    Pass("FixedUpdate");
                }
                Time.inFixed = false;
                Pass("Update");
                foreach (var c in coroutines.ToArray())
                    if (!c.done && c.frame < frame && Ready(c)) Step(c);
                Pass("LateUpdate");
                Pass("OnGUI");
                Destroys();
                foreach (var c in coroutines.ToArray())
                    if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
                Destroys();
            }
            finally { inFrame = Time.inFixed = false; }
            FlushLoad();
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
            PlayerPrefs.Save();
        }

        // Destroys every object, forgets the scenes, coroutines and time, and reloads PlayerPrefs from
        // Application.persistentDataPath.
        public static void Reset()
        {
            foreach (var g in all.ToArray()) if (g.transform._parent is null) Object.Kill(g);
            all.Clear(); behaviours.Clear(); coroutines.Clear(); destroys.Clear(); loads.Clear(); scenes.Clear();
            pendingLoad = CurrentScene = OpenedURL = null;
            frame = depth = 0;
            inFrame = false;
            Time.now = Time.fixedNow = Time.delta = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.current = new Touch[0];
            Input.pending = null;
            Resources.cache.Clear();
            PlayerPrefs.Reload();
        }

        static List<Behaviour> Unstarted() => behaviours.Where(b => b.live && !b.started).ToList();

        static void Pass(string method)
        {
            foreach (var b in behaviours.ToArray()) if (b.live && b.started) Call(b, method);
        }

        static void Destroys()
        {
            var due = destroys.Where(d => d.at <= Time.now).ToList();
            destroys.RemoveAll(d => d.at <= Time.now);
            foreach (var d in due) Object.Kill(d.obj);
        }

        internal static IEnumerable<T> Live<T>() => all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>();

        // Calls a script's method by name (private or public, declared on the class or a base class), as Unity
        // does; an exception is logged and does not stop the frame. Returns whether the method exists.
        internal static bool Call(Object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length + ":" + string.Join(",", args.Select(a => a?.GetType().FullName)));
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && !x.ContainsGenericParameters && Accepts(x.GetParameters(), args));
                methods[key] = m;
            }
            if (m == null) return false;
            depth++;
            try { main.Run(() => Invoke(target, m, args)); }
            finally { depth--; }
            return true;
        }

        static void Invoke(Object target, MethodInfo m, object[] args)
        {
            try { if (m.Invoke(target, args) is IEnumerator e && target is MonoBehaviour b) b.StartCoroutine(e); }
            catch (Exception e) { Debug.LogError((e as TargetInvocationException)?.InnerException ?? e); }
        }

        // Whether a method's parameters take these arguments (a null fits a class parameter or an optional one).
        static bool Accepts(ParameterInfo[] ps, object[] args) =>
            ps.Length == args.Length && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType || p.HasDefaultValue : p.ParameterType.IsInstanceOfType(a)).All(x => x);

        // Runs a coroutine up to its next yield; nested IEnumerators run in place.
        internal static void Step(Coroutine c)
        {
            depth++;
            try
            {
                while (!c.done)
                {
                    var top = c.stack.Peek();
                    bool more;
                    try { more = false; main.Run(() => more = top.MoveNext()); }
                    catch (Exception e) { Debug.LogError(e); c.done = true; break; }
                    if (!more) { c.stack.Pop(); c.done = c.stack.Count == 0; continue; }
                    if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.wait = top.Current;
                    c.frame = frame;
                    if (c.wait is WaitForSeconds w) c.until = Time.now + w.seconds;
                    break;
                }
            }
            finally { depth--; }
        }

        static bool Ready(Coroutine c) =>
            c.wait is WaitForSeconds ? Time.now >= c.until
            : c.wait is Coroutine o ? o.done
            : c.wait is AsyncOperation a ? a.isDone
            : !(c.wait is WaitForEndOfFrame);

        static bool Known(string name)
        {
            if (name != null && scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        // A scene load asked by a script happens at the end of the frame (or once the host's call returns).
        internal static void Load(string name)
        {
            if (!Known(name)) return;
            pendingLoad = name;
            AfterHostCall();
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            if (!Known(name)) return null;
            var op = new AsyncOperation { scene = name, frame = frame };
            loads.Add(op);
            return op;
        }

        internal static void AfterHostCall()
        {
            if (depth == 0 && !inFrame) FlushLoad();
        }

        static void FlushLoad()
        {
            if (pendingLoad == null) return;
            var name = pendingLoad;
            pendingLoad = null;
            LoadNow(name);
        }

        static void LoadNow(string name)
        {
            foreach (var g in all.ToArray()) if (g.transform._parent is null && !g.asset) Object.Kill(g);
            CurrentScene = name;
            scenes[name]();
        }
    }
}
