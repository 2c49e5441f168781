// Plain stand-in for part of Unity's scripting API (UnityEngine), written for this project from the game's calls: no rendering, no physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Base of every engine object. A destroyed object compares equal to null and converts to false.
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && !Alive(this);
        }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name; }

        // Clones a GameObject (or the GameObject of a component) with its children; returns the
        // clone of what was passed (the clone's Transform for a Transform, and so on).
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal readonly Transform tr;
        internal bool selfActive = true, activeH = true, isPrefab;
        string goName;
        string goTag = "Untagged";

        public GameObject(string name)
        {
            goName = name ?? "";
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            Engine.objects.Add(this);
        }

        public override string name { get { return goName; } set { goName = value ?? ""; } }
        public string tag { get { return goTag; } set { goTag = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored here. Unity accepts layers only in the range 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return activeH && !destroyed; } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Activation.Refresh(this);
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return tr;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            Engine.Register(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default(T);
        }
        // Unity's defaults: only active objects are searched, this object first, then depth first.
        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var k in tr.kids)
            {
                c = k.go.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }
        public Component[] GetComponentsInChildren(Type type)
        {
            var list = new List<Component>();
            CollectInChildren(type, list);
            return list.ToArray();
        }
        void CollectInChildren(Type type, List<Component> list)
        {
            if (!activeInHierarchy) return;
            foreach (var c in comps) if (type.IsInstanceOfType(c)) list.Add(c);
            foreach (var k in tr.kids) k.go.CollectInChildren(type, list);
        }

        // Unity 4 shortcut properties.
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }

        // Scene lookups see only active objects, in creation order.
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.objects) if (g.activeInHierarchy && g.goName == name) return g;
            return null;
        }
        /// <summary>
        /// Any tag string is accepted, and an unknown one simply gives null. Unity throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var g in Engine.objects) if (g.activeInHierarchy && g.goTag == tag) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var g in Engine.objects) if (g.activeInHierarchy && g.goTag == tag) list.Add(g);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.tr; } }
        public override string name { get { return go == null ? "" : go.name; } set { if (go != null) go.name = value; } }
        /// <summary>
        /// Component.tag is read-only in this stub. In Unity, setting it changes the GameObject's
        /// tag.
        /// </summary>
        public string tag { get { return go.tag; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponentInChildren(Type t) { return go.GetComponentInChildren(t); }
        public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t); }

        public AudioSource audio { get { return go.audio; } }
        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Animation animation { get { return go.animation; } }
        public Camera camera { get { return go.camera; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }
        public GUIText guiText { get { return go.guiText; } }

        internal bool LiveActive { get { return !destroyed && go != null && go.activeH; } }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                var mb = this as MonoBehaviour;
                if (mb != null && mb.awoken && LiveActive) mb.Send(value ? Msg.OnEnable : Msg.OnDisable);
            }
        }
        internal bool LiveEnabled { get { return isEnabled && LiveActive; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal MsgTable table;
        internal Delegate[] dels;

        public Coroutine StartCoroutine(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Scheduler.Start(this, routine); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Scheduler.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Scheduler.CancelInvoke(this, methodName); }
        public static void print(object message) { Debug.Log(message); }

        // Calls a Unity message by name if this script's class has it (any access level, inherited too).
        internal void Send(Msg m, object arg = null)
        {
            if (table == null) { table = MsgTable.For(GetType()); dels = new Delegate[MsgTable.Count]; }
            var mi = table.methods[(int)m];
            if (mi == null) return;
            try
            {
                var d = dels[(int)m] ?? (dels[(int)m] = MsgTable.Bind(this, mi));
                switch (d)
                {
                    case Action a: a(); break;
                    case Func<IEnumerator> f: { var e = f(); if (e != null) StartCoroutine(e); break; }
                    case Action<Collider> ac: ac((Collider)arg); break;
                    case Action<ControllerColliderHit> ah: ah((ControllerColliderHit)arg); break;
                    default:
                        {
                            var r = mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { arg });
                            if (r is IEnumerator e) StartCoroutine(e);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                Engine.Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, GetType().Name + "." + m);
            }
        }
        internal bool Has(Msg m)
        {
            if (table == null) { table = MsgTable.For(GetType()); dels = new Delegate[MsgTable.Count]; }
            return table.methods[(int)m] != null;
        }
    }

    /// <summary>
    /// Only these messages can be sent through Send. Unity also calls others, such as OnDestroy,
    /// OnCollisionEnter and OnGUI.
    /// </summary>
    internal enum Msg { Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnTriggerEnter, OnTriggerStay, OnTriggerExit, OnControllerColliderHit, OnPreRender }

    // Per-class cache of the message methods.
    internal sealed class MsgTable
    {
        internal static readonly int Count = Enum.GetValues(typeof(Msg)).Length;
        static readonly Dictionary<Type, MsgTable> cache = new Dictionary<Type, MsgTable>();
        internal readonly MethodInfo[] methods = new MethodInfo[Count];

        internal static MsgTable For(Type t)
        {
            if (cache.TryGetValue(t, out var table)) return table;
            table = new MsgTable();
            for (int i = 0; i < Count; i++)
            {
                var m = (Msg)i;
                Type[] args = m >= Msg.OnTriggerEnter && m <= Msg.OnTriggerExit ? new[] { typeof(Collider) }
                    : m == Msg.OnControllerColliderHit ? new[] { typeof(ControllerColliderHit) } : Type.EmptyTypes;
                table.methods[i] = FindMethod(t, m.ToString(), args);
            }
            cache[t] = table;
            return table;
        }

        internal static MethodInfo FindMethod(Type t, string name, Type[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var mi = t.GetMethod(name, flags, null, args, null);
                if (mi != null) return mi;
            }
            return null;
        }

        internal static Delegate Bind(MonoBehaviour target, MethodInfo mi)
        {
            var ps = mi.GetParameters();
            if (ps.Length == 0 && mi.ReturnType == typeof(void)) return Delegate.CreateDelegate(typeof(Action), target, mi);
            if (ps.Length == 0 && mi.ReturnType == typeof(IEnumerator)) return Delegate.CreateDelegate(typeof(Func<IEnumerator>), target, mi);
            if (ps.Length == 1 && mi.ReturnType == typeof(void) && ps[0].ParameterType == typeof(Collider))
                return Delegate.CreateDelegate(typeof(Action<Collider>), target, mi);
            if (ps.Length == 1 && mi.ReturnType == typeof(void) && ps[0].ParameterType == typeof(ControllerColliderHit))
                return Delegate.CreateDelegate(typeof(Action<ControllerColliderHit>), target, mi);
            return null;  // other shapes: Send falls back to MethodInfo.Invoke
        }
    }

    // Activation: keeps activeInHierarchy cached and sends Awake/OnEnable/OnDisable on changes.
    internal static class Activation
    {
        internal static void Refresh(GameObject root)
        {
            var changed = new List<GameObject>();
            Collect(root, changed);
            foreach (var g in changed)
            {
                if (g.destroyed) continue;
                foreach (var c in g.comps.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (g.activeH)
                    {
                        if (!mb.awoken) { mb.awoken = true; mb.Send(Msg.Awake); }
                        if (mb.enabled && g.activeH) mb.Send(Msg.OnEnable);
                    }
                    else if (mb.awoken)
                    {
                        if (mb.enabled) mb.Send(Msg.OnDisable);
                        Scheduler.StopAll(mb);
                    }
                }
            }
        }

        static void Collect(GameObject g, List<GameObject> changed)
        {
            var p = g.tr.parent;
            bool now = g.selfActive && !g.isPrefab && !g.destroyed && (p == null || p.go.activeH);
            if (now == g.activeH) return;
            g.activeH = now;
            changed.Add(g);
            foreach (var k in g.tr.kids) Collect(k.go, changed);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Vector3 lp;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;
        Transform par;
        internal readonly List<Transform> kids = new List<Transform>();

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        /// <summary>
        /// localScale can only be set in this stub; it has no getter, unlike Unity. Code that needs
        /// the scale reads lossyScale instead.
        /// </summary>
        public Vector3 localScale { set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return par == null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (par != null) p = par.InverseTransformPoint(p);
            var v = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
        }

        // Reparenting keeps the world position, rotation and (approximately) scale, like Unity.
        public Transform parent
        {
            get { return par; }
            set
            {
                if (par == value) return;
                var wp = position;
                var wr = rotation;
                var ws = lossyScale;
                if (par != null) par.kids.Remove(this);
                par = value;
                if (par != null) par.kids.Add(this);
                position = wp;
                rotation = wr;
                if (par == null) ls = ws;
                else { var ps = par.lossyScale; ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
                Activation.Refresh(go);
            }
        }
        public Transform root { get { var t = this; while (t.par != null) t = t.par; return t; } }
        internal bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }

        // Direct children by name; "a/b" walks a path.
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var k in t.kids) if (k.go.name == part) { next = k; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

        internal void CopyLocal(Transform src) { lp = src.lp; lr = src.lr; ls = src.ls; }
        internal void AttachClone(Transform p) { par = p; p.kids.Add(this); }
    }

    // Plain-C# handle kept by the engine (AnimationState): tests true while it exists.
    public class TrackedReference
    {
        internal virtual bool Exists { get { return true; } }
        public static implicit operator bool(TrackedReference exists) { return !ReferenceEquals(exists, null) && exists.Exists; }
    }

    // Object.Instantiate: deep clone of a GameObject hierarchy with its components' field values.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3 pos, Quaternion rot)
        {
            GameObject srcRoot = original as GameObject ?? (original as Component)?.go;
            if (srcRoot == null)
            {
                // Assets (materials, clips, textures): a shallow copy.
                if (original is Material mat) return new Material(mat) { name = mat.name + "(Clone)" };
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, typeof(Object), null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(srcRoot, null, map);
            root.name = srcRoot.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform))
                    CopyFields(sc, kv.Value, typeof(Component), map);
            root.tr.position = pos;
            root.tr.rotation = rot;
            // Awake/OnEnable of the clone's scripts come at the next Engine.Step (like AddComponent).
            SetActiveSilently(root, true);
            return (Object)map[original];
        }

        static void SetActiveSilently(GameObject g, bool parentActive)
        {
            g.activeH = parentActive && g.selfActive;
            foreach (var k in g.tr.kids) SetActiveSilently(k.go, g.activeH);
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name);
            g.tag = src.tag;
            g.layer = src.layer;
            g.selfActive = src.selfActive;
            g.activeH = false;
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.CopyLocal(src.tr);
            if (parent != null) g.tr.AttachClone(parent);
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = g;
                g.comps.Add(cc);
                map[c] = cc;
                Engine.Register(cc);
            }
            foreach (var k in src.tr.kids) CloneTree(k.go, g.tr, map);
            return g;
        }

        // Copies the instance fields declared below `stop` (the engine's own bookkeeping stays).
        static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = src.GetType(); t != null && t != stop && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                {
                    f.SetValue(dst, map == null ? f.GetValue(src) : Remap(f.GetValue(src), map, 0));
                }
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            if (dst is ICloneFixup fix) fix.AfterClone(map);
        }

        // Object references inside the clone are remapped; arrays, lists and [Serializable] data are copied.
        internal static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            if (v is Object) return map != null && map.TryGetValue(v, out var m) ? m : v;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                if (!t.GetElementType().IsPrimitive)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) list.Add(Remap(x, map, depth + 1));
                return list;
            }
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
            var obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(obj, Remap(f.GetValue(v), map, depth + 1));
            return obj;
        }
    }

    // Engine components with per-instance state that must not be shared with the original after a clone.
    internal interface ICloneFixup { void AfterClone(Dictionary<object, object> map); }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        /// <summary>
        /// There is no three-type constructor here, so m_Type2 always stays null. Unity's
        /// RequireComponent also accepts three types.
        /// </summary>
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public readonly int minLines, maxLines;
        public TextAreaAttribute(int minLines, int maxLines) { this.minLines = minLines; this.maxLines = maxLines; }
    }
}
