// Plain stand-in for the Unity engine (objects, components, hierarchy, scenes, coroutines, frame runner).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name;
        public virtual string name { get => _name; set => _name = value; }

        // Like Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Equals is plain reference equality here, so a destroyed object's Equals(null) gives
        /// false, unlike Unity, where Equals follows the same destroyed-equals-null rule as ==.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays);
        public static T FindObjectOfType<T>() where T : Object => Engine.All<T>(false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.All<T>(false).ToArray();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keep, active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every GameObject gets a RectTransform in this stub, unlike Unity, where a GameObject
            // created in code gets a plain Transform.
            transform = new RectTransform { go = this };
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.p == null || transform.p.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            Engine.InitSerialized(c);
            Engine.Attach(c, this);
            Engine.Activate(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(this, includeInactive, r);
            return r.ToArray();
        }
        static void Collect<T>(GameObject g, bool includeInactive, List<T> r)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            r.AddRange(g.components.OfType<T>());
            foreach (var t in g.transform.children.ToArray()) Collect(t.gameObject, includeInactive, r);
        }

        // Calls a method by name on every MonoBehaviour of this object (used by hosts for OnMouseDown etc.).
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = Engine.FindMethod(c.GetType(), methodName, 1) ?? Engine.FindMethod(c.GetType(), methodName, 0);
                if (m != null) Engine.Run(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        // Active objects only; a name with '/' is matched as a path from the root.
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.objects)
            {
                if (!g.activeInHierarchy) continue;
                var path = g.name;
                for (var t = g.transform.p; t != null; t = t.p) path = t.name + "/" + path;
                if (path == name.TrimStart('/') || (!name.StartsWith("/") && path.EndsWith("/" + name))) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, enabledCalled, started, startQueued;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform p;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;
        public Vector3 localPosition { get; set; }
        public Vector3 position
        {
            // World position here is only the parent's position plus the local one, ignoring the
            // parent's rotation and scale, unlike Unity, where a child's offset is rotated and
            // scaled by its parents.
            get => p == null ? localPosition : p.position + localPosition;
            set => localPosition = p == null ? value : value - p.position;
        }
        // Plain model: world angles are the parent's plus the local ones, read back in [0, 360).
        public Vector3 eulerAngles
        {
            get => Wrap(p == null ? euler : p.eulerAngles + euler);
            set => euler = p == null ? value : value - p.eulerAngles;
        }
        static Vector3 Wrap(Vector3 v) => new Vector3(Mathf.Repeat(v.x, 360), Mathf.Repeat(v.y, 360), Mathf.Repeat(v.z, 360));
        /// <summary>
        /// The relativeTo argument is ignored and the angles are added straight to the local Euler
        /// angles, unlike Unity, which rotates by a quaternion around self or world axes as
        /// relativeTo says.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => euler += new Vector3(xAngle, yAngle, zAngle);

        public Transform parent => p;
        public Transform root => p == null ? this : p.root;
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, p)) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 wp = position, we = eulerAngles;
            p?.children.Remove(this);
            p = parent;
            parent?.children.Add(this);
            if (worldPositionStays) { position = wp; eulerAngles = we; }
            Engine.ActiveChanged(gameObject, was);
        }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var s in n.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == s)) == null) return null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// sizeDelta is only stored and affects no position or layout, unlike Unity, where it sets
        /// the rectangle's size relative to its anchors.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (value) Engine.Activate(this); else Engine.Deactivate(this);
            }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == this);
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Inv { owner = this, name = methodName, at = Time.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0) { Debug.LogError("Invoke repeat rate has to be larger than 0"); return; }
            Engine.invokes.Add(new Engine.Inv { owner = this, name = methodName, at = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.name == methodName);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    /// <summary>
    /// What Unity's player loop does, for a host: call Frame(deltaTime) once per frame.
    /// Order: pending scene load, Time, Input, Start, collisions, Update, Invoke, coroutines,
    /// end-of-frame coroutines, destroys, scene load requested this frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
        static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "Update", "OnDisable", "OnDestroy" };
        const int AwakeMsg = 0, OnEnableMsg = 1, StartMsg = 2, UpdateMsg = 3, OnDisableMsg = 4, OnDestroyMsg = 5;
        internal static int building;
        internal static string pendingScene;

        internal class Inv { public MonoBehaviour owner; public string name; public float at, rate; }

        public static void Frame(float deltaTime)
        {
            if (pendingScene != null) LoadPendingScene();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            RunStarts();
            RunCollisions();
            foreach (var b in behaviours.ToArray())
                if (b.started && b.enabledCalled && !b.destroyed) Send(b, UpdateMsg);
            RunInvokes();
            RunCoroutines(false);
            RunCoroutines(true);
            FlushDestroys();
            if (pendingScene != null) LoadPendingScene();
        }

        // Destroys every object (DontDestroyOnLoad ones too) and clears time, input, coroutines and
        // pending work; scene and Java class registrations and Application.platform stay.
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.p == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear(); startQueue.Clear(); destroyQueue.Clear();
            pendingScene = null;
            building = 0;
            SceneManager.active = default;
            Time.deltaTime = Time.time = 0; Time.frameCount = 0;
            Input.Clear();
            Application.QuitRequested = false;
            EventSystems.EventSystem.current = null;
        }

        internal static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        internal static MethodInfo FindMethod(Type t, string name, int args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
                if (m != null) return m;
            }
            return null;
        }

        static void Send(Component c, int msg)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!messages.TryGetValue(c.GetType(), out var ms))
                messages[c.GetType()] = ms = messageNames.Select(n => FindMethod(c.GetType(), n, 0)).ToArray();
            var m = ms[msg];
            if (m != null) Run(() => { if (m.Invoke(c, null) is IEnumerator e) StartCoroutine(mb, e); });
        }

        internal static void Attach(Component c, GameObject g)
        {
            c.go = g;
            g.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        // Awake once, then OnEnable, like Unity when a component becomes active; deferred while a scene builds.
        internal static void Activate(Component c)
        {
            if (building > 0 || c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, AwakeMsg); }
            if (c is Behaviour b && b.enabled && !c.enabledCalled && !c.destroyed && c.go.activeInHierarchy)
            {
                c.enabledCalled = true;
                Send(c, OnEnableMsg);
                if (c is MonoBehaviour && !c.started && !c.startQueued) { c.startQueued = true; startQueue.Add(c); }
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Send(c, OnDisableMsg);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.activeInHierarchy == was) return;
            if (was) Sleep(g); else Wake(g);
        }

        static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) Activate(c);
            foreach (var t in g.transform.children.ToArray()) Wake(t.gameObject);
        }

        static void Sleep(GameObject g)
        {
            foreach (var c in g.components.ToArray()) Deactivate(c);
            StopCoroutines(co => co.owner.go == g);
            foreach (var t in g.transform.children.ToArray()) Sleep(t.gameObject);
        }

        static void RunStarts()
        {
            for (int guard = 0; startQueue.Count > 0 && guard < 100; guard++)
            {
                var queue = startQueue.ToArray();
                startQueue.Clear();
                foreach (var c in queue)
                {
                    c.startQueued = false;
                    if (c.destroyed || c.started || !c.enabledCalled) continue;
                    c.started = true;
                    Send(c, StartMsg);
                }
            }
        }

        // An enabled BoxCollider2D that starts to overlap another enabled one sends its object
        // OnCollisionEnter2D with the other's object.
        static void RunCollisions()
        {
            // Collisions here need no Rigidbody2D, only two enabled BoxCollider2D components;
            // overlap is an axis-aligned test on world positions and sizes, ignoring rotation and
            // scale; and only OnCollisionEnter2D is sent, never Stay or Exit. In Unity, a
            // Rigidbody2D is required for collision messages.
            var boxes = All<BoxCollider2D>(false).ToList();
            foreach (var a in boxes)
                foreach (var b in boxes)
                {
                    var d = a.transform.position - b.transform.position;
                    bool touch = a != b && a.enabled && b.enabled && Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y;
                    if (!touch) a.touching.Remove(b);
                    else if (a.touching.Add(b)) a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                }
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                for (int n = 0; invokes.Contains(i) && i.at <= Time.time && n < 1000; n++)
                {
                    if (i.owner.destroyed) { invokes.Remove(i); break; }
                    if (i.rate < 0) invokes.Remove(i); else i.at += i.rate;
                    var m = FindMethod(i.owner.GetType(), i.name, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                    else Run(() => m.Invoke(i.owner, null));
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var co in coroutines.Where(c => match(c)).ToArray()) { co.done = true; coroutines.Remove(co); }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested.
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!moved) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.frame = Time.frameCount;
                if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= co.frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void FlushDestroys()
        {
            var due = destroyQueue.Where(d => d.Value <= Time.time).ToList();
            destroyQueue.RemoveAll(due.Contains);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Sleep(g);
                DestroyTree(g);
                g.transform.p?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                Deactivate(c);
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
            objects.RemoveAll(x => x.destroyed);
            behaviours.RemoveAll(x => x.destroyed);
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var t in g.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (var c in g.components.ToArray()) DestroyComponent(c);
            g.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.awoken) Send(c, OnDestroyMsg);
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        internal static IEnumerable<T> All<T>(bool includeInactive) where T : Object
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
                if (g is T found) yield return found;
                foreach (var c in g.components.ToArray()) if (c is T t) yield return t;
            }
        }

        static void LoadPendingScene()
        {
            var name = pendingScene;
            pendingScene = null;
            foreach (var g in objects.ToArray()) if (g.transform.p == null && !g.keep) DestroyNow(g);
            SceneManager.active = new Scene { name = name };
            building++;
            try { Run(SceneManager.builders[name]); }
            finally { building--; }
            if (building == 0) foreach (var g in objects.ToArray()) if (g.transform.p == null) Wake(g);
        }

        // Unity fills null serialized fields on load: strings "", arrays and lists empty, serializable classes new.
        internal static void InitSerialized(Component c)
        {
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                             && (typeof(UnityEventBase).IsAssignableFrom(ft) || (ft.IsSerializable && ft.Assembly != typeof(object).Assembly))
                             && ft.GetConstructor(Type.EmptyTypes) != null) v = Activator.CreateInstance(ft);
                    if (v != null) f.SetValue(c, v);
                }
        }

        // Instantiate: deep copy of the object's subtree; serialized fields are copied and references
        // to objects/components inside the subtree point at their copies.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject root;
            building++;
            try
            {
                root = CloneTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var kv in map.ToArray()) if (kv.Key is Component sc) CopyFields(sc, (Component)kv.Value, map);
                if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            }
            finally { building--; }
            if (building == 0) Wake(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(n, g);
                map[c] = n;
            }
            foreach (var t in src.transform.children)
            {
                var child = CloneTree(t.gameObject, map);
                child.transform.p = g.transform;
                g.transform.children.Add(child.transform);
            }
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            // Delegate fields are copied here, with a single-target delegate rebound to the clone
            // of its target, unlike Unity, which does not serialize delegate fields, so
            // Instantiate leaves them unset on the copy.
            if (v is Delegate d)
                return d.Target is Object target && map.TryGetValue(target, out var mt) && d.GetInvocationList().Length == 1
                    ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d;
            if (depth > 8) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (v is UnityEventBase || (t.IsSerializable && t.Assembly != typeof(object).Assembly))
            {
                var n = FormatterServices.GetUninitializedObject(t);
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            // Values of other reference types, such as dictionaries, are shared by reference with
            // the original, unlike Unity, which does not serialize such fields and leaves them
            // null on the copy.
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static Scene active;

        // Host: the builder creates the scene's objects in code (a later Register replaces it).
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        // Loads at the end of the current frame (or at the start of the next Engine.Frame when called
        // between frames): destroys the scene's objects except DontDestroyOnLoad ones, runs the builder,
        // then Awake/OnEnable for what it made.
        public static void LoadScene(string sceneName)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered with SceneManager.Register.");
                return;
            }
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene() => active;
    }
}
