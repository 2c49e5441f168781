// Plain stand-in for part of Unity's scripting API (UnityEngine), written for this project from the game's calls: no rendering, no physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    // Driver API (not Unity's): the host and the tests run the frame loop through this class.
    public static class Engine
    {
        public const float FrameTime = 0.02f;  // one fixed step a frame, so input read in FixedUpdate is never missed
        public static Action<string> SceneBuilder;
        public static List<string> LoadedLevels = new List<string>();
        public static bool QuitRequested;
        public static List<string> AudioLog = new List<string>();
        public static event Action<string> Log;

        internal static int frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Animation> animations = new List<Animation>();
        internal static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();

        // Destroys every object and clears time, input, logs, pending loads and quit (not PlayerPrefs, not Random).
        public static void Reset()
        {
            DestroyAll();
            frame = 0;
            Time.ResetClock();
            Time.timeScale = 1f;
            Input.Clear();
            AudioLog.Clear();
            LoadedLevels.Clear();
            loads.Clear();
            QuitRequested = false;
            Screen.SetResolution(1280, 720, true);
            AudioListener.volume = 1f;
        }

        // Marks a GameObject as a prefab: it stays out of the scene (no messages, no lookups, no physics)
        // while its clones made by Object.Instantiate are ordinary active objects.
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            Activation.Refresh(go);
            return go;
        }

        public static void Run(float seconds)
        {
            for (double t = 0; t < seconds - 1e-6; t += FrameTime) Step(FrameTime);
        }

        // One frame: Awake/OnEnable of new scripts, Start, fixed steps (FixedUpdate + triggers), Update,
        // coroutines and invokes, animation and navigation, LateUpdate, then input clears and scene loads.
        public static void Step(float dt = FrameTime)
        {
            frame++;
            Input.BeginFrame();

            while (pending.Count > 0)
            {
                var batch = pending.ToArray();
                pending.Clear();
                foreach (var mb in batch)
                {
                    if (mb.destroyed || mb.awoken || !mb.go.activeH) continue;
                    mb.awoken = true;
                    mb.Send(Msg.Awake);
                    if (mb.enabled && mb.LiveActive) mb.Send(Msg.OnEnable);
                }
            }

            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.LiveEnabled) { mb.started = true; mb.Send(Msg.Start); }

            double scaled = dt * Time.timeScale;
            Time.real += dt;
            double target = Time.now + scaled;
            while (Time.fixedNow + Time.fixedDeltaTime <= target + 1e-7)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.now = Time.fixedNow;
                Time.delta = Time.fixedDeltaTime;
                Dispatch(Msg.FixedUpdate);
                Physics.FixedStep(Time.fixedDeltaTime);
            }
            Time.now = target;
            Time.delta = scaled;

            Dispatch(Msg.Update);
            Scheduler.Tick();
            float delta = Time.deltaTime;
            foreach (var a in animations.ToArray()) if (a.LiveEnabled) a.Tick(delta);
            foreach (var n in agents.ToArray()) if (n.LiveEnabled) n.Tick(delta);
            Dispatch(Msg.LateUpdate);
            // No rendering: each enabled camera only tells its scripts that it is about to render.
            foreach (var cam in cameras.ToArray())
                if (cam.LiveEnabled)
                    foreach (var c in cam.go.comps.ToArray())
                        if (c is MonoBehaviour mb && mb.started && mb.LiveEnabled && mb.Has(Msg.OnPreRender)) mb.Send(Msg.OnPreRender);

            Input.EndFrame();
            while (loads.Count > 0)
            {
                var load = loads[0];
                loads.RemoveAt(0);
                DestroyAll();
                if (SceneBuilder != null) SceneBuilder(load.Key);
                load.Value.isDone = true;
            }
        }

        static void Dispatch(Msg m)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.LiveEnabled && mb.Has(m)) mb.Send(m);
        }

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb: behaviours.Add(mb); pending.Add(mb); break;
                case Collider col: colliders.Add(col); break;
                case Rigidbody rb: bodies.Add(rb); break;
                case Animation an: animations.Add(an); break;
                case NavMeshAgent ag: agents.Add(ag); break;
                case Camera cam: cameras.Add(cam); break;
            }
        }

        static void DestroyAll()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.activeH = false;
                foreach (var c in g.comps) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            pending.Clear();
            colliders.Clear();
            bodies.Clear();
            animations.Clear();
            agents.Clear();
            cameras.Clear();
            Scheduler.Clear();
            Physics.Clear();
        }

        internal static void Write(string line)
        {
            Console.WriteLine(line);
            Log?.Invoke(line);
        }

        internal static void Report(Exception e, string where)
        {
            Write("Exception in " + where + ": " + e);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unlike Unity's AsyncOperation, this one has no progress, priority or
        /// allowSceneActivation; isDone turns true only when Engine.Step performs the queued load
        /// at the end of its frame.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, stopped;
        internal object wait;
        internal double until;
        internal int yieldFrame;
        internal List<Coroutine> waiters;
    }

    // Coroutines and InvokeRepeating.
    internal static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Invoke> invokes = new List<Invoke>();

        sealed class Invoke { public MonoBehaviour mb; public string name; public MethodInfo mi; public double next; public float rate; public bool cancelled; }

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!mb.LiveActive)
            {
                Engine.Write("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            running.Add(c);
            Advance(c);
            return c;
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e, "coroutine of " + c.owner.GetType().Name); more = false; }
            if (c.stopped) return;
            if (!more) { Finish(c); return; }
            object y = c.routine.Current;
            c.yieldFrame = Engine.frame;
            c.wait = null;
            switch (y)
            {
                case WaitForSeconds w: c.wait = w; c.until = Time.now + w.seconds - 1e-6; break;
                case AsyncOperation op: c.wait = op; break;
                case Coroutine co: WaitFor(c, co); break;
                case IEnumerator e: WaitFor(c, Start(c.owner, e)); break;
            }
        }

        static void WaitFor(Coroutine c, Coroutine child)
        {
            if (child == null || child.done) return;
            c.wait = child;
            (child.waiters ?? (child.waiters = new List<Coroutine>())).Add(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            if (c.waiters == null) return;
            foreach (var w in c.waiters) if (!w.stopped && !w.done && w.wait == c) Advance(w);
        }

        static bool Ready(Coroutine c)
        {
            if (Engine.frame <= c.yieldFrame) return false;
            switch (c.wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.now >= c.until;
                case AsyncOperation op: return op.isDone;
                case Coroutine co: return co.done;
            }
            return true;
        }

        internal static void Tick()
        {
            foreach (var iv in invokes.ToArray())
            {
                if (iv.cancelled || iv.mb.destroyed) { iv.cancelled = true; continue; }
                if (Time.now < iv.next) continue;
                if (iv.rate > 0) iv.next += iv.rate; else iv.cancelled = true;
                try { iv.mi.Invoke(iv.mb, null); }
                catch (TargetInvocationException e) { Engine.Report(e.InnerException ?? e, iv.mb.GetType().Name + "." + iv.name); }
            }
            invokes.RemoveAll(i => i.cancelled);

            foreach (var c in running.ToArray())
            {
                if (c.done || c.stopped) continue;
                if (c.owner.destroyed) { c.stopped = true; continue; }
                if (Ready(c)) Advance(c);
            }
            running.RemoveAll(c => c.done || c.stopped);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in running) if (c.owner == (object)mb) c.stopped = true;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            var mi = MsgTable.FindMethod(mb.GetType(), name, Type.EmptyTypes);
            if (mi == null) { Engine.Write("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new Invoke { mb = mb, name = name, mi = mi, next = Time.now + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var iv in invokes) if (iv.mb == (object)mb && (name == null || iv.name == name)) iv.cancelled = true;
        }

        internal static void Clear()
        {
            foreach (var c in running) c.stopped = true;
            running.Clear();
            invokes.Clear();
        }
    }

    public static class Time
    {
        internal static double now, fixedNow, real, delta;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get { return (float)delta; } }
        /// <summary>
        /// Get-only here and fixed at 0.02 s, where Unity lets scripts set Time.fixedDeltaTime.
        /// Engine.Step runs one FixedUpdate for each whole 0.02 s of scaled time: with the default
        /// FrameTime and timeScale 1 each frame gets exactly one, and with timeScale 0.5 every
        /// other frame gets one.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        /// <summary>
        /// Adds up the unscaled dt of each Engine.Step instead of wall-clock time as in Unity, so
        /// it equals frames times dt however fast the host really runs.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float timeScale { get; set; } = 1f;
        internal static void ResetClock() { now = fixedNow = real = delta = 0; }
    }

    /// <summary>
    /// Only these three keys exist here, where Unity's KeyCode has far more members; these three
    /// carry Unity's numbers.
    /// </summary>
    public enum KeyCode { Escape = 27, Home = 278, Menu = 319 }

    // Input state set by the host/tests; a Down/Up set between frames is seen during the whole next Step.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> nextDown = new HashSet<string>(), down = new HashSet<string>();
        static HashSet<string> nextPressed = new HashSet<string>(), pressed = new HashSet<string>();
        static HashSet<KeyCode> nextUp = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        /// <summary>
        /// An axis never given by SetAxis reads 0 and an unknown button reads false, where Unity
        /// throws an ArgumentException for a name not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName) || pressed.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        // Driver part.
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool isHeld)
        {
            if (isHeld && held.Add(name)) nextDown.Add(name);
            if (!isHeld) held.Remove(name);
        }
        public static void PressButton(string name) { nextDown.Add(name); nextPressed.Add(name); }
        public static void ReleaseKey(KeyCode key) { nextUp.Add(key); }

        internal static void BeginFrame()
        {
            Swap(ref down, ref nextDown);
            Swap(ref pressed, ref nextPressed);
            var t = up; up = nextUp; nextUp = t;
        }
        static void Swap(ref HashSet<string> a, ref HashSet<string> b) { var t = a; a = b; b = t; }
        internal static void EndFrame() { down.Clear(); pressed.Clear(); up.Clear(); }
        internal static void Clear()
        {
            axes.Clear();
            held.Clear();
            foreach (var s in new[] { nextDown, down, nextPressed, pressed }) s.Clear();
            nextUp.Clear();
            up.Clear();
        }
    }

    public static class Application
    {
        // The load happens at the end of the current Engine.Step (see Engine.SceneBuilder).
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Engine.LoadedLevels.Add(levelName);
            Engine.Write("Loading scene " + levelName);
            var op = new AsyncOperation();
            Engine.loads.Add(new KeyValuePair<string, AsyncOperation>(levelName, op));
            return op;
        }

        public static void Quit()
        {
            // Unity closes the player here; this only raises Engine.QuitRequested for the host and
            // saves PlayerPrefs, so the calling code keeps running.
            Engine.QuitRequested = true;
            Engine.Write("Application.Quit");
            PlayerPrefs.Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 until SetResolution or Engine.Reset, instead of following a real
        /// window or display as in Unity.
        /// </summary>
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// Only stored: no value set here keeps a screen awake, unlike Unity on a device.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        /// <summary>
        /// Takes effect at once and ignores fullscreen, which Unity uses to switch the window mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Engine.Write("Error: " + (message == null ? "Null" : message.ToString())); }
        /// <summary>
        /// Both draw nothing here, where Unity draws a line in the Scene view for debugging.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    // Kept in memory and in one file: the path is $GAME_PREFS, else game-prefs.txt in the current directory.
    // Lines are "type<TAB>key<TAB>value" (type i, f or s; tabs, newlines and backslashes escaped).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_PREFS");
                return string.IsNullOrEmpty(p) ? "game-prefs.txt" : p;
            }
        }

        static Dictionary<string, object> Values { get { if (values == null) Reload(); return values; } }

        // Driver: rereads the file (for tests that switch GAME_PREFS or check what was saved).
        public static void Reload()
        {
            values = new Dictionary<string, object>();
            var path = FilePath;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var key = Unescape(parts[1]);
                var val = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(val, CultureInfo.InvariantCulture); break;
                    case "f": values[key] = float.Parse(val, CultureInfo.InvariantCulture); break;
                    default: values[key] = val; break;
                }
            }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
            }
            var path = FilePath;
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class SystemInfo
    {
        static string machineId;

        // $GAME_DEVICE_ID when set (read each time), else a stable id of this machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                if (!string.IsNullOrEmpty(env)) return env;
                if (machineId == null)
                {
                    string id = null;
                    try { if (File.Exists("/etc/machine-id")) id = File.ReadAllText("/etc/machine-id").Trim(); } catch (IOException) { }
                    if (id == null || id.Length < 8)
                    {
                        var hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                        id = Convert.ToHexString(hash).ToLowerInvariant();
                    }
                    machineId = id;
                }
                return machineId;
            }
        }
    }
}
