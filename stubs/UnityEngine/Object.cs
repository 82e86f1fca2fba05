// Stands in for the Unity engine: the object model (Object, Component, Behaviour, MonoBehaviour, GameObject),
// Unity's null semantics for destroyed objects, Instantiate (a copy with inner references remapped) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool dying, destroyed; // dying: OnDisable/OnDestroy under way; destroyed: gone, == null

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objName; }
            set { if (this is Component c) c.gameObject.name = value; else objName = value; }
        }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object exists) => !Dead(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Destroyed at the end of the frame (or once t seconds of game time have passed).
        public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) Engine.destroys.Add((obj, Time.now + t)); }
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
        public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Kill(obj); }
        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();

        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clone(original, t => { t.position = position; t.rotation = rotation; });
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        static Object Clone(Object original, Action<Transform> place)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                // An Object that is neither a GameObject nor a Component is copied shallowly here,
                // so arrays and lists in its fields stay shared with the original; Unity copies
                // the serialized fields into the new object instead.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var g = CloneTree(src, null, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, typeof(Component), map);
            g.name = src.name + "(Clone)";
            place?.Invoke(g.transform);
            g.SetActive(src.activeSelf); // Awake/OnEnable run now, after the fields are in place
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            Transform t = g.transform, s = src.transform;
            if (parent is null) g.activeSelf = false;
            else { g.activeSelf = src.activeSelf; t._parent = parent; parent.children.Add(t); }
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            map[src] = g; map[s] = t;
            foreach (var c in src.comps)
                if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in s.children) CloneTree(child.gameObject, t, map);
            return g;
        }

        static readonly object Skip = new object();

        // Copies every instance field (public and private) declared below `stop`.
        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            // Unlike Unity, which copies only serialized fields (public or marked SerializeField)
            // and leaves the others at their initial values, this copies private and
            // non-serialized fields as well.
            for (var t = from.GetType(); t != stop && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = Copy(f.GetValue(from), map);
                    if (v != Skip) f.SetValue(to, v);
                }
        }

        // A field's value in the copy: objects of the cloned hierarchy become their clones, arrays, lists and
        // [Serializable] classes are copied; other references (dictionaries, delegates...) are not copied (Skip).
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            var type = v.GetType();
            if (v is Array a)
            {
                var n = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) { var e = Copy(a.GetValue(i), map); n.SetValue(e == Skip ? a.GetValue(i) : e, i); }
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(type);
                map[v] = n;
                foreach (var x in (IList)v) { var e = Copy(x, map); n.Add(e == Skip ? x : e); }
                return n;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(type.Namespace ?? "").StartsWith("System"))
            {
                var n = RuntimeHelpers.GetUninitializedObject(type);
                map[v] = n;
                CopyFields(v, n, null, map);
                return n;
            }
            return Skip;
        }

        // Destroys now: OnDisable and OnDestroy (where Awake ran), children with their parent.
        internal static void Kill(Object o)
        {
            if (o.dying) return;
            if (o is GameObject g)
            {
                var tree = g.Tree().ToList();
                foreach (var x in tree) x.dying = true;
                foreach (var x in tree) foreach (var c in x.comps.ToArray()) c.Die();
                foreach (var x in tree) x.destroyed = true;
                Engine.all.RemoveAll(x => x.destroyed);
                g.transform.Detach();
            }
            else if (o is Component c)
            {
                // Destroying a Transform is ignored silently here; Unity logs an error instead.
                if (c is Transform) return;
                c.Die();
                c.gameObject.comps.RemoveAll(x => ReferenceEquals(x, c));
            }
            else o.dying = o.destroyed = true;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started, live; // live: OnEnable called and not yet OnDisable
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual bool Enabled => true;

        // Brings the callbacks in line with the object's state: Awake once active, OnEnable/OnDisable, and
        // coroutines stop when the object goes inactive.
        internal void Refresh()
        {
            bool act = !dying && gameObject.activeInHierarchy;
            if (act && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
                act = !dying && gameObject.activeInHierarchy;
            }
            if (act && Enabled) { if (!live) { live = true; Engine.Call(this, "OnEnable"); } }
            else if (live) { live = false; Engine.Call(this, "OnDisable"); }
            if (!act && this is MonoBehaviour m) m.StopAllCoroutines();
        }

        internal void Die()
        {
            dying = true;
            Refresh();
            if (awoken) Engine.Call(this, "OnDestroy");
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set { isEnabled = value; Refresh(); } }
        internal override bool Enabled => isEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, root = routine };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && c.root == routine) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true;
        }

        // Calls the named method after the delay (game time), unless this script is gone by then.
        public void Invoke(string methodName, float time)
        {
            // Because this stub builds Invoke on a coroutine, StopAllCoroutines or StopCoroutine
            // cancels a pending call; in Unity, StopAllCoroutines leaves Invoke calls alone.
            StartCoroutine(InvokeAfter(methodName, time));
        }

        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            // A method that does not exist is skipped silently here; Unity logs an error saying
            // the Invoke couldn't be called.
            Engine.Call(this, methodName);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool asset; // a prefab outside the scene (its scripts do not run)
        /// <summary>
        /// Any int is accepted here; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.all.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => !dying && Chain && !Root.asset;
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        internal bool Chain => activeSelf && (transform._parent is null || transform._parent.gameObject.Chain);
        internal GameObject Root => transform._parent is null ? this : transform._parent.gameObject.Root;
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(this);
        }

        internal static void Propagate(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) c.Refresh();
            foreach (var t in g.transform.children.ToArray()) Propagate(t.gameObject);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            comps.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = Attach((Component)Activator.CreateInstance(componentType, true));
            c.Refresh();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => comps.FirstOrDefault(c =>
        {
            for (var t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return true;
            return false;
        });
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.Chain).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched here too; Unity's overload without includeInactive
            // skips components on inactive objects.
            for (var t = transform; t is object; t = t._parent)
                foreach (var c in t.gameObject.comps.OfType<T>()) return c;
            return default;
        }

        // Calls the method on every MonoBehaviour of this object (private or public), with the value if it takes one;
        // an inactive object receives nothing.
        public void SendMessage(string methodName, object value = null)
        {
            bool any = false;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour && activeInHierarchy)
                    any |= value == null ? Engine.Call(c, methodName) || Engine.Call(c, methodName, new object[] { null })
                                         : Engine.Call(c, methodName, value) || Engine.Call(c, methodName);
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
            Engine.AfterHostCall();
        }
    }
}
