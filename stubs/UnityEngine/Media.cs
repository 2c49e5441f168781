// Plain stand-in for part of Unity's scripting API (UnityEngine), written for this project from the game's calls: no rendering, no physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

    // A clip is only a name and a length (set by the scene).
    public class AnimationClip : Object
    {
        public float length { get; set; }
        /// <summary>
        /// The clip's wrap mode has no setter in this stub, so it always stays Default. In Unity,
        /// AnimationClip.wrapMode can be set.
        /// </summary>
        public WrapMode wrapMode { get; }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal Animation owner;
        internal bool removed;
        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }
        internal override bool Exists { get { return !removed; } }

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }

        // Loop and ClampForever keep counting; Once/Default stop and rewind at the end.
        internal void Advance(float dt)
        {
            time += dt * speed;
            var wm = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
            if (wm == WrapMode.Once || wm == WrapMode.Default)
            {
                if ((speed >= 0f && time >= length) || (speed < 0f && time <= 0f)) { enabled = false; time = 0f; }
            }
        }
    }

    // Legacy Animation: named states; Play/CrossFade switch to one state at once (no blending).
    public class Animation : Behaviour, IEnumerable, ICloneFixup
    {
        List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                foreach (var s in states) if (s.name == name) return s;
                return null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName)
        {
            foreach (var s in states) if (s.name == clipName) s.removed = true;
            states.RemoveAll(s => s.name == clipName);
        }

        // Plays the default clip (adding a state for it if it has none).
        public bool Play()
        {
            if (clip == null) return false;
            AnimationState st = null;
            foreach (var s in states) if (s.clip == clip) { st = s; break; }
            if (st == null) { AddClip(clip, clip.name); st = this[clip.name]; }
            return PlayState(st);
        }

        public bool Play(string animation)
        {
            var st = this[animation];
            return st != null && PlayState(st);
        }

        public void CrossFade(string animation) { CrossFade(animation, 0.3f); }
        /// <summary>
        /// fadeLength is ignored: the named state takes over at once, and every other playing state
        /// is stopped and rewound. Unity blends the states over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            var st = this[animation];
            if (st != null) PlayState(st);
        }

        // A state that is already playing goes on from where it is, as in Unity.
        bool PlayState(AnimationState st)
        {
            foreach (var s in states) if (s != st && s.enabled) { s.enabled = false; s.time = 0f; }
            st.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (var s in states) { s.enabled = false; s.time = 0f; }
        }

        public bool isPlaying { get { foreach (var s in states) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { var st = this[name]; return st != null && st.enabled; }

        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        internal void Tick(float dt)
        {
            foreach (var s in states) if (s.enabled) s.Advance(dt);
        }

        void ICloneFixup.AfterClone(Dictionary<object, object> map)
        {
            var old = states;
            states = new List<AnimationState>();
            foreach (var s in old)
                states.Add(new AnimationState(this, s.clip, s.name) { time = s.time, speed = s.speed, wrapMode = s.wrapMode, enabled = s.enabled });
        }
    }

    // Audio is not heard: what plays goes to Engine.AudioLog ("Play name" / "PlayOneShot name").
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        double startedAt;
        bool playing;
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        /// <summary>
        /// loop has no setter in this stub, so it always reads false, and isPlaying ends once the
        /// clip's length has passed. In Unity, AudioSource.loop can be set.
        /// </summary>
        public bool loop { get; }

        // Playing from Play() until the clip's length has passed (real time); a disabled source does not play.
        public bool isPlaying { get { return playing && clip != null && (loop || Time.real - startedAt < clip.length); } }

        public void Play()
        {
            if (clip == null || !LiveEnabled) return;
            playing = true;
            startedAt = Time.real;
            Engine.AudioLog.Add("Play " + clip.name);
        }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !LiveEnabled) return;
            Engine.AudioLog.Add("PlayOneShot " + clip.name);
        }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is dropped here. Unity keeps it as the render texture's depth buffer
        /// size.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    // Keeps colours, textures, offsets and scales by property name.
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        internal Renderer owner;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        /// <summary>
        /// mainTexture is read-only in this stub. In Unity it can also be set.
        /// </summary>
        public Texture mainTexture { get { return GetTexture("_MainTex"); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out var c) ? c : Color.white; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out var t) ? t : null; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out var v) ? v : Vector2.one; }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;

        // As in Unity: reading gives this renderer's own copy, made on the first read after any
        // material that is not already its own copy was put on it.
        public Material material
        {
            get
            {
                if (mat == null || mat.owner != this)
                    mat = mat == null ? new Material { owner = this } : new Material(mat) { name = mat.name + " (Instance)", owner = this };
                return mat;
            }
            set { mat = value; }
        }
        public Material sharedMaterial { get { return mat; } set { mat = value; } }

        // World bounds of a unit cube mesh under this transform.
        public Bounds bounds { get { var b = Box.Around(transform, Vector3.zero, Vector3.one * 0.5f, true); return new Bounds(b.center, b.max - b.min); } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        /// <summary>
        /// Both widths can only be changed through SetWidth here. In Unity, startWidth and endWidth
        /// have public setters.
        /// </summary>
        public float startWidth { get; private set; } = 1f;
        public float endWidth { get; private set; } = 1f;
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
        public Vector3 GetPosition(int index) { return positions[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.cameras) if (c.LiveEnabled && c.tag == "MainCamera") return c;
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission { get; set; } = true;

        public void Play(bool withChildren = true) { foreach (var p in Family(withChildren)) p.isPlaying = true; }
        public void Pause(bool withChildren = true) { foreach (var p in Family(withChildren)) p.isPlaying = false; }

        IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            yield return this;
            if (!withChildren) yield break;
            var stack = new Stack<Transform>(transform.kids);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                foreach (var c in t.go.comps) if (c is ParticleSystem p) yield return p;
                foreach (var k in t.kids) stack.Push(k);
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
        public Texture texture { get; set; }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
    }

    // Drawing calls that draw nothing.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// The material and pass only go into a log line; nothing is copied into dest. Unity
        /// renders source into dest through the material's shader pass.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { Engine.Write("Graphics.Blit " + (source ? source.name : "null") + " pass " + pass); }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public static class Handheld
    {
        // No movie is shown; one log line says which one would play.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Engine.Write("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }
}
