// The host's commands: load, frames, click, send, touch, trigger, notify, screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using InfiniteRunner.Game;
using UTNotifications;

namespace Host
{
    public static class Commands
    {
        const float FrameTime = 1f / 30f;
        static int notificationId;

        // Runs one command line and returns what it prints, the Debug log lines written meanwhile first.
        public static string Execute(string line)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                string result = Run(Words(line));
                if (result.Length > 0) output.WriteLine(result);
            }
            catch (Exception e)
            {
                output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().TrimEnd('\n');
        }

        // Loads a scene and runs three frames: its objects wake and start, and show what they show a frame later.
        public static void Load(string scene)
        {
            Application.LoadLevel(scene);
            Frames(3);
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Tick(FrameTime);
        }

        static string Run(string[] w)
        {
            if (w.Length == 0 || w[0].StartsWith("#")) return "";
            switch (w[0])
            {
                case "load":
                    Load(w[1]);
                    return "scene " + Engine.CurrentScene;
                case "frames":
                    Frames(int.Parse(w[1]));
                    return "";
                case "click":
                    return Click(w[1]);
                case "send":
                    GameObject target = Find(w[1]);
                    if (w.Length > 3) target.SendMessage(w[2], Argument(target, w[2], w[3]));
                    else target.SendMessage(w[2]);
                    return "";
                case "touch":
                    Engine.SetTouches(new Touch { position = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)), phase = Enum.Parse<TouchPhase>(w[3], true) });
                    return "";
                case "trigger":
                    Engine.SendTrigger(Find(w[1]), Find(w[2]), w.Length < 4 || w[3] != "exit");
                    return "";
                case "notify":
                    Dictionary<string, string> data = w.Skip(3).Select(kv => kv.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv.Length > 1 ? kv[1] : "");
                    // The player opens the app from the notification: it is received and clicked.
                    Manager.Instance.Deliver(new ReceivedNotification(w[1], w[2], ++notificationId, data, null), true);
                    return "";
                case "screen":
                    return Screen();
                default:
                    return "error: unknown command " + w[0];
            }
        }

        // The words of a line; "double quotes" keep spaces in one word.
        static string[] Words(string line)
        {
            return Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        }

        // Taps the active button of the scene with that ClickTypeMainMenu or ClickTypeInGame value (its OnClick message).
        static string Click(string type)
        {
            GameObject button = Engine.Objects.FirstOrDefault(go => go.activeInHierarchy &&
                (go.GetComponent<GUIClickEventReceiverMainMenu>()?.clickType.ToString() == type || go.GetComponent<GUIClickEventReceiverInGame>()?.clickType.ToString() == type));
            if (button is null) return "error: no button " + type;
            button.SendMessage("OnClick");
            return "";
        }

        // A scene object by name (an active one first); "<prefab><i>" names the i-th instance of a prefab.
        static GameObject Find(string name)
        {
            GameObject go = Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
            Match m = Regex.Match(name, @"^(.*?)(\d+)$");
            if (go is null && m.Success)
                go = Engine.Objects.Where(o => o.name == m.Groups[1].Value + "(Clone)").ElementAtOrDefault(int.Parse(m.Groups[2].Value));
            return go ?? throw new ArgumentException("no object " + name);
        }

        // The message's argument: of the method's parameter type (an enum value by name, a number, a bool);
        // else an int, float, bool or string.
        static object Argument(GameObject target, string method, string text)
        {
            foreach (Component c in target.GetComponents<Component>())
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name != method || p.Length != 1) continue;
                    Type type = p[0].ParameterType;
                    if (type.IsEnum && Enum.TryParse(type, text, out object value)) return value;
                    if (type.IsPrimitive)
                        try { return Convert.ChangeType(text, type, CultureInfo.InvariantCulture); } catch (FormatException) { }
                }
            if (int.TryParse(text, out int i)) return i;
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
            if (bool.TryParse(text, out bool b)) return b;
            return text;
        }

        // A panel's name with its top-level object's: "RewardPopUp/panelParent".
        static string Named(GameObject go)
        {
            Transform root = go.transform;
            while (root.parent != null) root = root.parent;
            return root == go.transform ? go.name : root.name + "/" + go.name;
        }

        // What the screen shows: the open panels, the URL last opened, every active object's text, sprite and art, the
        // audio playing and each source's last one-shot.
        static string Screen()
        {
            List<string> lines = new List<string> { "scene " + Engine.CurrentScene };
            lines.Add("open: " + string.Join(", ", SceneKit.Panels.Where(go => go != null && go.activeInHierarchy).Select(Named)));
            if (Engine.OpenedURL != null) lines.Add("opened url: " + Engine.OpenedURL);
            foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
            {
                tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
                if (text != null && !string.IsNullOrEmpty(text.text)) lines.Add(go.name + ": " + text.text.Replace("\n", "\\n"));
                UnityEngine.UI.Text uiText = go.GetComponent<UnityEngine.UI.Text>();
                if (uiText != null && !string.IsNullOrEmpty(uiText.text)) lines.Add(go.name + ": " + uiText.text);
                // A piece of art (a placeholder from Resources, no components, no children) shows by its name.
                if (go.name.EndsWith("(Clone)") && go.transform.childCount == 0 && go.GetComponents<Component>().Length == 1) lines.Add(go.transform.parent?.name + " [" + go.name[..^7] + "]");
                tk2dSprite sprite = go.GetComponent<tk2dSprite>();
                if (sprite != null && !string.IsNullOrEmpty(sprite.CurrentSprite)) lines.Add(go.name + " [" + sprite.CurrentSprite + "]");
                foreach (AudioSource source in go.GetComponents<AudioSource>())
                    if (source.isPlaying && source.clip != null) lines.Add("audio " + source.clip.name + " volume " + source.volume);
                foreach (AudioSource source in go.GetComponents<AudioSource>())
                    if (source.lastOneShot != null) lines.Add("audio oneshot " + source.lastOneShot.name + " volume " + source.volume);
            }
            return string.Join("\n", lines);
        }
    }
}
