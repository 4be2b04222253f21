// Stand-in for the Unity engine's object model: objects, GameObjects, components, MonoBehaviour messages,
// Invoke, coroutines and the frame loop that runs them. Plain: nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        internal bool _destroyed;
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }
        public int GetInstanceID() { return _id; }
        /// <summary>
        /// Gives the bare name; Unity's ToString adds the object's type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }
        public override int GetHashCode() { return _id; }
        public override bool Equals(object o) { return o is Object other ? this == other : base.Equals(o); }
        static bool Dead(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { if (!Dead(o)) EngineLoop.ScheduleDestroy(o, t); }
        public static void DestroyImmediate(Object o) { if (!Dead(o)) EngineLoop.DestroyNow(o); }
        /// <summary>
        /// Does nothing in this stub; in Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, position, rotation, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return EngineLoop.Clone(original, position, rotation, parent); }
        public static Object Instantiate(Object original, Transform parent) { return EngineLoop.Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type t)
        {
            if (typeof(GameObject).IsAssignableFrom(t)) return EngineLoop.SceneObjects(true).ToArray();
            return EngineLoop.SceneObjects(true).SelectMany(g => g._components).Where(c => t.IsInstanceOfType(c) && !c._destroyed).ToArray();
        }
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideAndDontSave = 61 }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _loading;
        public string tag = "Untagged";
        public int layer;
        public HideFlags hideFlags;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every new object gets a RectTransform here; in Unity a new GameObject gets a plain
            // Transform.
            transform = new RectTransform();
            Attach(transform);
            EngineLoop.Register(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool isStatic;

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            if (before != activeInHierarchy) EngineLoop.ActiveChanged(this, !before);
        }

        public bool CompareTag(string t) { return tag == t; }
        public void SetActiveRecursively(bool value) { foreach (var t in transform.SelfAndDescendants().ToList()) t.gameObject.SetActive(value); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return transform;
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            if (c is MonoBehaviour mb) EngineLoop.Added(mb);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { return _components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c._destroyed); }
        public Component GetComponent(string type) { return _components.FirstOrDefault(c => c.GetType().Name == type && !c._destroyed); }
        public T[] GetComponents<T>() { return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type t) { return _components.Where(c => t.IsInstanceOfType(c) && !c._destroyed).ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public Component GetComponentInChildren(Type t) { return (Component)GetComponentsInChildren(t, false).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive)
        {
            return transform.SelfAndDescendants().Where(tr => includeInactive || tr.gameObject.activeInHierarchy)
                .SelectMany(tr => tr.gameObject.GetComponents(t)).ToArray();
        }
        /// <summary>
        /// Walks every parent, active or not; Unity's GetComponentInParent without includeInactive
        /// returns components of active GameObjects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var tr = transform; tr != null; tr = tr.parent)
            {
                var c = tr.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && !o)) return c;
            }
            return default(T);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        /// <summary>
        /// The options are ignored, so a message nobody receives passes silently; in Unity,
        /// RequireReceiver logs an error when no behaviour on the object has the method.
        /// </summary>
        public void SendMessage(string method, object value, SendMessageOptions options) { EngineLoop.SendMessageAll(this, method, value); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                foreach (var root in EngineLoop.SceneObjects(true).Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    var t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EngineLoop.SceneObjects(true).FirstOrDefault(g => g.name == name);
        }
        /// <summary>
        /// A tag no object carries gives null in this stub, and so does an undefined one, unlike
        /// Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.SceneObjects(true).FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineLoop.SceneObjects(true).Where(g => g.tag == tag).ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string t) { return _gameObject.tag == t; }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return _gameObject.GetComponent(t); }
        public Component GetComponent(string t) { return _gameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.SendMessage(method, value, options); }
        public void SendMessage(string method, SendMessageOptions options) { _gameObject.SendMessage(method, null, options); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb._awoken && gameObject.activeInHierarchy)
                    EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started;

        public static void print(object message) { Debug.Log(message); }

        /// <summary>
        /// Starts even on an inactive object and runs to its first yield; Unity refuses to start a
        /// coroutine there and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string method, object value = null)
        {
            // A name that matches no method throws here when the null method is invoked; Unity
            // logs an error instead.
            var m = EngineLoop.FindMethod(GetType(), method);
            var c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
            c.Method = method;
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.Root == routine); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string method) { EngineLoop.StopCoroutines(this, c => c.Method == method); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

        public void Invoke(string method, float time) { EngineLoop.AddInvoke(this, method, time, -1f); }
        public void InvokeRepeating(string method, float time, float repeatRate) { EngineLoop.AddInvoke(this, method, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string method) { EngineLoop.CancelInvoke(this, method); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string Method;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WaitUntil;
        internal bool Done;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    /// <summary>The stand-in's player loop: lifetime, messages, Invoke, coroutines, physics steps and destroys.
    /// The host and the tests drive it; it is not part of Unity's API.</summary>
    public static class EngineLoop
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        class Invocation { public MonoBehaviour Owner; public string Method; public float At, Repeat; public bool Cancelled; }
        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static int _loading, _building;
        static float _fixedAccumulator;

        /// <summary>Objects made inside BeginLoad/EndLoad wake (Awake, OnEnable) only at EndLoad, as a loaded scene does once its fields are set.</summary>
        public static void BeginLoad() { _loading++; }
        public static void EndLoad()
        {
            if (--_loading > 0) return;
            foreach (var g in _objects.Where(g => g._loading).ToList()) g._loading = false;
            foreach (var g in _objects.ToList()) if (!g._destroyed && g.activeInHierarchy) Wake(g);
        }

        /// <summary>Builds a prefab: objects made inside are assets, outside the scene, and never wake.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            _building++;
            try { return build(); } finally { _building--; }
        }

        internal static void Register(GameObject g)
        {
            if (_building > 0) { g._isAsset = true; return; }
            if (_loading > 0) g._loading = true;
            _objects.Add(g);
        }

        internal static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            return _objects.Where(g => !g._destroyed && (!activeOnly || g.activeInHierarchy));
        }

        public static IEnumerable<GameObject> Roots { get { return SceneObjects(false).Where(g => g.transform.parent == null).ToList(); } }

        static bool Live(GameObject g) { return !g._isAsset && !g._loading && !g._destroyed; }

        internal static void Added(MonoBehaviour mb)
        {
            if (mb.gameObject._isAsset) return;
            _behaviours.Add(mb);
            if (Live(mb.gameObject) && mb.gameObject.activeInHierarchy) WakeOne(mb);
        }

        static void WakeOne(MonoBehaviour mb)
        {
            if (mb._destroyed) return;
            if (!mb._awoken) { mb._awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb._destroyed) Call(mb, "OnEnable");
        }

        static void Wake(GameObject g)
        {
            foreach (var tr in g.transform.SelfAndDescendants().ToList())
                if (tr.gameObject.activeInHierarchy)
                    foreach (var mb in tr.gameObject._components.OfType<MonoBehaviour>().ToList()) WakeOne(mb);
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (g._isAsset || g._loading) return;
            if (nowActive) { Wake(g); return; }
            foreach (var tr in g.transform.SelfAndDescendants().ToList())
                foreach (var mb in tr.gameObject._components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb._awoken) continue;
                    StopCoroutines(mb, c => true);
                    if (mb.enabled) Call(mb, "OnDisable");
                }
        }

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (_methods.TryGetValue((t, name), out var m)) return m;
            for (var type = t; type != null && type != typeof(MonoBehaviour) && m == null; type = type.BaseType)
                m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return _methods[(t, name)] = m;
        }

        /// <summary>Calls a message on one behaviour if it declares it; true if it did. As in Unity, an exception
        /// the message throws is logged and the game goes on.</summary>
        public static bool Call(MonoBehaviour mb, string method, object arg = null)
        {
            var m = FindMethod(mb.GetType(), method);
            if (m == null) return false;
            var ps = m.GetParameters();
            object result;
            try { result = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
            return true;
        }

        /// <summary>Sends a message to every behaviour on the object, as SendMessage does.</summary>
        public static void SendMessageAll(GameObject g, string method, object arg = null)
        {
            foreach (var mb in g._components.OfType<MonoBehaviour>().ToList())
                if (!mb._destroyed) Call(mb, method, arg);
        }

        /// <summary>Sends a message to every live behaviour of the scene (OnApplicationPause, OnApplicationQuit, ...).</summary>
        public static void SendToAll(string method, object arg = null)
        {
            foreach (var mb in _behaviours.ToList())
                if (!mb._destroyed && mb._awoken) Call(mb, method, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { Owner = owner, Root = routine };
            c.Stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in _coroutines.Where(c => c.Owner == (object)owner && which(c))) c.Done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.Waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c.WaitUntil;
                case Coroutine other: return other.Done;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Stack.Count == 0) { c.Done = true; return; }
                var top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { c.Done = true; Debug.LogException(e); return; }
                if (c.Done) return;
                if (!more) { c.Stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                c.Waiting = y;
                if (y is WaitForSeconds w) c.WaitUntil = Time.time + w.Seconds;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new Invocation { Owner = owner, Method = method, At = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (var i in _invokes.Where(i => i.Owner == (object)owner && (method == null || i.Method == method))) i.Cancelled = true;
            _invokes.RemoveAll(i => i.Cancelled);
        }

        internal static void ScheduleDestroy(Object o, float t) { _destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            if (o is GameObject g)
            {
                foreach (var tr in g.transform.SelfAndDescendants().Reverse().ToList())
                {
                    var go = tr.gameObject;
                    bool wasActive = go.activeInHierarchy && !go._isAsset;
                    foreach (var mb in go._components.OfType<MonoBehaviour>().ToList())
                    {
                        if (mb._awoken && wasActive && mb.enabled) Call(mb, "OnDisable");
                        if (mb._awoken) Call(mb, "OnDestroy");
                        StopCoroutines(mb, c => true);
                    }
                }
                foreach (var tr in g.transform.SelfAndDescendants().ToList())
                {
                    tr.gameObject._destroyed = true;
                    foreach (var c in tr.gameObject._components) c._destroyed = true;
                }
                g.transform.DetachFromParent();
                _objects.RemoveAll(x => x._destroyed);
                _behaviours.RemoveAll(x => x._destroyed);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb._awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                    StopCoroutines(mb, x => true);
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
                _behaviours.RemoveAll(x => x._destroyed);
            }
            else o._destroyed = true;
        }

        static bool Runs(MonoBehaviour mb) { return !mb._destroyed && mb.enabled && mb._awoken && mb.gameObject.activeInHierarchy; }

        static void Broadcast(string method)
        {
            foreach (var mb in _behaviours.ToList())
                if (Runs(mb) && FindMethod(mb.GetType(), method) != null) Call(mb, method);
        }

        static void RunStarts()
        {
            foreach (var mb in _behaviours.ToList())
                if (!mb._started && Runs(mb)) { mb._started = true; Call(mb, "Start"); }
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            // Runs as many fixed steps as the frame's time holds, with no cap; Unity limits the
            // catch-up through Time.maximumDeltaTime.
            while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Input.DeliverMouse();
            Broadcast("Update");
            foreach (var i in _invokes.ToList())
            {
                if (i.Cancelled || Time.time < i.At) continue;
                if (i.Owner._destroyed) { i.Cancelled = true; continue; }
                if (i.Repeat > 0) i.At += i.Repeat; else i.Cancelled = true;
                // A name that matches no method is skipped without a message here; Unity logs an
                // error for an Invoke it cannot call.
                Call(i.Owner, i.Method);
            }
            _invokes.RemoveAll(i => i.Cancelled);
            foreach (var c in _coroutines.ToList())
            {
                if (c.Done) continue;
                if (c.Owner._destroyed || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; continue; }
                if (Ready(c)) { c.Waiting = null; Step(c); }
            }
            _coroutines.RemoveAll(c => c.Done);
            Broadcast("LateUpdate");
            GUILayout.BeginFrame();
            Broadcast("OnGUI");
            GUILayout.EndFrame();
            foreach (var d in _destroys.Where(d => d.Value <= Time.time).ToList())
            {
                _destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>Runs frames of 1/30 s for the given seconds, without sleeping.</summary>
        public static void Advance(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += 1f / 30f) Frame(1f / 30f);
        }

        /// <summary>Destroys every object and forgets the scene; the clock and the input start afresh, as at a new start.</summary>
        public static void Reset()
        {
            foreach (var g in Roots) DestroyNow(g);
            _objects.Clear(); _behaviours.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroys.Clear();
            Physics2D.Clear();
            Time.Reset(); Input.Reset();
            _fixedAccumulator = 0;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            bool wasLoading = _loading > 0;
            _loading++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                foreach (var pair in map)
                    if (pair.Key is Transform from) ((Transform)pair.Value).CopyLocal(from);
            }
            finally { _loading--; }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!wasLoading)
            {
                foreach (var tr in copy.transform.SelfAndDescendants()) tr.gameObject._loading = false;
                if (copy.activeInHierarchy) Wake(copy);
            }
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            // The copy keeps the source's name; Unity's Instantiate adds "(Clone)" to the name of
            // the copied root.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy._activeSelf = source._activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source._components)
            {
                if (c is Transform || c._destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                if (cc is MonoBehaviour mb) _behaviours.Add(mb);
                map[c] = cc;
            }
            foreach (var child in source.transform.Children().ToList())
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] CopiedFields(Type t)
        {
            if (_fields.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var type = t; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != null; type = type.BaseType)
                list.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (type.Assembly == typeof(Object).Assembly) || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly));
            if (typeof(Behaviour).IsAssignableFrom(t)) list.AddRange(typeof(Behaviour).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return _fields[t] = list.ToArray();
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Array a && (a.GetType().GetElementType().IsSubclassOf(typeof(Object)) || a.GetType().GetElementType().IsValueType))
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            // Any other reference, such as a Dictionary, a plain class instance or a string array,
            // is shared by original and copy; Unity's Instantiate deep-copies [Serializable] class
            // instances and arrays, and does not copy a Dictionary field, which keeps the new
            // object's own initial value.
            return v;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (var f in CopiedFields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }
    }
}
