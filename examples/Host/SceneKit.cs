// The scene builders' tools: named objects with components, inspector fields filled with placeholder children,
// prefabs, and activation in order (what a Unity scene file holds, written as code).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static class SceneKit
    {
        // Component codes of the spec strings: tk2d text/sprite/scrollable area, collider, renderer, UI text.
        static readonly Dictionary<char, Type> codes = new Dictionary<char, Type>
        {
            { 'T', typeof(tk2dTextMesh) }, { 'S', typeof(tk2dSprite) }, { 'A', typeof(tk2dUIScrollableArea) },
            { 'B', typeof(BoxCollider) }, { 'R', typeof(SpriteRenderer) }, { 'U', typeof(UnityEngine.UI.Text) },
        };

        static readonly List<GameObject> roots = new List<GameObject>();

        // The panels and popups of the scene being shown: the screen lists the open ones.
        public static readonly List<GameObject> Panels = new List<GameObject>();

        // Starts a scene: nothing to activate yet, no panels.
        public static void Begin()
        {
            roots.Clear();
            Panels.Clear();
        }

        // A top-level object, inactive until Activate so that Awake sees the fields set meanwhile.
        public static GameObject Root(string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            foreach (Type type in components) go.AddComponent(type);
            roots.Add(go);
            return go;
        }

        public static T Root<T>(string name) where T : Component
        {
            return Root(name, typeof(T)).GetComponent<T>();
        }

        // The child at path ("a/b/c") under parent, made where missing, with the components of codes added.
        public static GameObject Child(GameObject parent, string path, string componentCodes = "")
        {
            Transform at = parent.transform;
            foreach (string name in path.Split('/'))
            {
                Transform next = at.FindChild(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    next.parent = at;
                }
                at = next;
            }
            foreach (char code in componentCodes) at.gameObject.AddComponent(codes[code]);
            return at.gameObject;
        }

        public static T Add<T>(GameObject parent, string path) where T : Component
        {
            return Child(parent, path).AddComponent<T>();
        }

        // Makes the children of spec ("path[:codes] ...": the components go on the path's last object).
        // Returns every object named on the paths.
        public static List<GameObject> Children(GameObject parent, string spec)
        {
            List<GameObject> made = new List<GameObject>();
            foreach (string entry in spec.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                string[] names = parts[0].Split('/');
                GameObject at = parent;
                for (int i = 0; i < names.Length; i++)
                    made.Add(at = Child(at, names[i], i == names.Length - 1 && parts.Length > 1 ? parts[1] : ""));
            }
            return made;
        }

        // Builds spec under the component's object (or its child `under`) and sets the component's public
        // field named as each object: to the object, its transform or its component of the field's type.
        public static void Fill(Component c, string spec, string under = null)
        {
            foreach (GameObject go in Children(under == null ? c.gameObject : Child(c.gameObject, under), spec))
            {
                FieldInfo field = c.GetType().GetField(go.name);
                if (field == null) continue;
                if (field.FieldType == typeof(GameObject)) field.SetValue(c, go);
                else if (field.FieldType == typeof(Transform)) field.SetValue(c, go.transform);
                else field.SetValue(c, go.GetComponent(field.FieldType.Name));
            }
        }

        // Marks the children named (space-separated) as panels of the screen.
        public static void Panel(GameObject root, string names)
        {
            foreach (string name in names.Split(' ')) Panels.Add(Child(root, name));
        }

        // A lookup by name from pairs of a value and the names (space-separated) that take it.
        public static Dictionary<string, T> Table<T>(params object[] pairs)
        {
            var table = new Dictionary<string, T>();
            for (int i = 0; i < pairs.Length; i += 2)
                foreach (string name in ((string)pairs[i + 1]).Split(' ')) table[name] = (T)pairs[i];
            return table;
        }

        // A text whose words come from the language file (LocalisationText with the key).
        public static void Label(GameObject parent, string path, string key)
        {
            Child(parent, path, "T").AddComponent<LocalisationText>().localisationKey = key;
        }

        // Every public AudioClip field set to a clip named after the field.
        public static void Clips(Component c)
        {
            foreach (FieldInfo field in c.GetType().GetFields())
                if (field.FieldType == typeof(AudioClip)) field.SetValue(c, Resources.Load(field.Name, typeof(AudioClip)));
        }

        // A prefab: outside the scene (its scripts do not run); Instantiate makes live copies of it.
        public static T Prefab<T>(string name, string spec) where T : Component
        {
            T c = Engine.NewPrefab(name).AddComponent<T>();
            Fill(c, spec);
            return c;
        }

        // Activates the top-level objects in the order they were made (Awake runs), then closes the panels
        // that the scene opens with closed (they have woken, as their code expects).
        public static void Activate(params GameObject[] closed)
        {
            foreach (GameObject go in roots) go.SetActive(true);
            foreach (GameObject go in closed) go.SetActive(false);
        }
    }
}
