// Stands in for the Unity engine: the built-in components and assets, as plain holders of the state the scripts
// set and read (no rendering, no sound, no physics). Animations and sounds advance with the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first active camera tagged MainCamera, or else the first active camera.
        public static Camera main =>
            Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera") ?? Engine.Live<Camera>().FirstOrDefault();
    }

    public class AudioClip : Object
    {
        public float length = 1f; // a placeholder clip has no samples: 1 s unless the host sets it
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop;
        bool playing, paused;
        public bool isPlaying => playing && !paused;
        // The clip last given to PlayOneShot (for the host's screen).
        public AudioClip lastOneShot { get; private set; }
        public void Play() { if (!paused) time = 0; playing = clip != null; paused = false; }
        public void Pause() => paused = true;
        public void Stop() { playing = paused = false; time = 0; }
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;

        // Sound plays in real time: a clip ends after its length unless it loops.
        void Update()
        {
            if (!isPlaying || clip == null || (time += Time.unscaledDeltaTime * Mathf.Abs(pitch)) < clip.length) return;
            if (loop) time = Mathf.Repeat(time, clip.length);
            else Stop();
        }
        void OnDisable() => Stop();
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationState
    {
        public string name;
        public WrapMode wrapMode;
        public int layer;
        public float speed = 1, time;
        public float length = 1f; // no clip data: every clip lasts 1 s
        public bool enabled;      // playing
    }

    // Holds a state for any clip name asked; playing states advance with the game time.
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode;
        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState { name = name };
        public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.enabled;
        // Plays the first clip the animation holds (its default clip).
        public bool Play() => states.Count > 0 && Play(states.Keys.First());
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            var s = this[animation];
            foreach (var o in states.Values)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
            if (!s.enabled) { s.enabled = true; s.time = 0; }
            return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { if (states.TryGetValue(name, out var s)) { s.enabled = false; s.time = 0; } }
        public void Rewind(string name) => this[name].time = 0;
        public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();

        void Update()
        {
            foreach (var s in states.Values.Where(s => s.enabled))
            {
                s.time += Time.deltaTime * s.speed;
                var wrap = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if (wrap == WrapMode.Loop) s.time = Mathf.Repeat(s.time, s.length);
                else if (wrap == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
                else if (s.time > s.length || s.time < 0) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        // No state machine runs here and nothing reads the parameters back: they are not kept.
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
    }

    public sealed class ParticleSystem : Component
    {
        bool playing, paused;
        public bool isPlaying => playing && !paused;
        public void Play() { playing = true; paused = false; }
        public void Stop() => playing = paused = false;
        public void Pause() => paused = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public sealed class BoxCollider : Collider { }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset;
    }
    public class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class Texture2D : Object
    {
        public int width, height;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { name = texture?.name, texture = texture };
    }

    public sealed class LensFlare : Behaviour { }

    public sealed class GUIText : Behaviour
    {
        public string text;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
