// Stand-in for the Unity engine: the player loop (messages, coroutines, Destroy) and EngineHost, the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static string DataPath = ".";
        public static string ResourcesPath = "Resources";
        public static Action<string> LevelLoader;
        public static bool QuitRequested;

        public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }
        public static void BeginLoad() { Engine.loading = true; }
        public static void EndLoad()
        {
            Engine.loading = false;
            List<MonoBehaviour> pending = new List<MonoBehaviour>(Engine.pending);
            Engine.pending.Clear();
            foreach (MonoBehaviour b in pending)
            {
                b.loadQueued = false;
                if (!b.destroyed && b.go.activeInHierarchy) Engine.AwakeAndEnable(b);
            }
        }
        public static GameObject Asset(GameObject go)
        {
            List<KeyValuePair<GameObject, bool>> before = Engine.ActiveSnapshot(go);
            foreach (KeyValuePair<GameObject, bool> p in before) p.Key.asset = true;
            Engine.ApplyActive(before);
            return go;
        }
        public static void Frame(float deltaTime) { Engine.Frame(deltaTime); }
        public static void UnloadScene()
        {
            foreach (GameObject go in Roots()) if (!go.keep) Engine.DestroyNow(go);
        }
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray()) if (!go.destroyed && (object)go.tr.parentT == null) Engine.DestroyNow(go);
            foreach (Object o in Engine.assets) o.destroyed = true;
            Engine.objects.Clear();
            Engine.assets.Clear();
            Engine.behaviours.Clear();
            Engine.pending.Clear();
            Engine.routines.Clear();
            Engine.destroyQueue.Clear();
            Engine.loading = false;
            Engine.pendingLevel = null;
            Resources.registered.Clear();
            Resources.cache.Clear();
            Input.Reset();
            Application.platform = RuntimePlatform.LinuxPlayer;
            SystemInfo.supportsVibration = false;
            Time.Reset();
            PlayerPrefs.Reload();
            QuitRequested = false;
        }
        public static List<GameObject> Roots()
        {
            return Engine.objects.FindAll(go => !go.destroyed && !go.asset && (object)go.tr.parentT == null);
        }
        public static void SetKey(KeyCode key, bool down) { Input.Set(key.ToString(), down); }
        public static void SetButton(string name, bool down) { Input.Set("button:" + name, down); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase) { Input.SetTouch(fingerId, position, phase); }
        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
        // A material's values by name (textures, colours, vectors, offsets as "<texture>_Offset").
        public static Dictionary<string, object> Properties(Material m) { return m.props; }
    }

    internal static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> assets = new HashSet<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static bool loading;
        internal static string pendingLevel;
        internal static AsyncOperation pendingAsync;

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            RunStarts();
            Time.fixedAccumulator += Time.deltaTime;
            while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (MonoBehaviour b in behaviours.ToArray()) if (Running(b)) Call(b, Msgs(b).FixedUpdate);
                Resume(2);
                Time.inFixed = false;
            }
            Triggers();
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Running(b)) Call(b, Msgs(b).Update);
            Resume(0);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Running(b)) Call(b, Msgs(b).LateUpdate);
            // OnGUI is called once per frame here, unlike Unity, which may call it several times
            // per frame, once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Running(b)) Call(b, Msgs(b).OnGUI);
            Resume(1);
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            routines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(go => go.destroyed);
            Input.EndFrame();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                AsyncOperation op = pendingAsync;
                pendingLevel = null;
                pendingAsync = null;
                if (EngineHost.LevelLoader != null) EngineHost.LevelLoader(level);
                else Debug.LogError("Level '" + level + "' couldn't be loaded: no level loader");
                if (op != null) { op.isDone = true; op.progress = 1; }
            }
        }

        static bool Running(MonoBehaviour b) { return b.started && b.enabledSent && !b.destroyed; }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started || !b.enabledSent || b.destroyed) continue;
                    b.started = true;
                    any = true;
                    IEnumerator e = Call(b, Msgs(b).Start) as IEnumerator;
                    if (e != null) StartRoutine(b, e, "Start");
                }
            }
        }

        // ---- activation ----
        internal static void AwakeAndEnable(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed) return;
            if (loading)
            {
                if (!b.loadQueued) { b.loadQueued = true; pending.Add(b); }
                return;
            }
            if (!b.go.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, Msgs(b).Awake);
            }
            if (b.enabledFlag && !b.enabledSent && !b.destroyed && b.go.activeInHierarchy)
            {
                b.enabledSent = true;
                Call(b, Msgs(b).OnEnable);
            }
        }
        static void Disable(MonoBehaviour b)
        {
            if (!b.enabledSent) return;
            b.enabledSent = false;
            Call(b, Msgs(b).OnDisable);
        }
        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || (object)b.go == null) return;
            if (b.enabledFlag) AwakeAndEnable(b);
            else Disable(b);
        }
        internal static void Activate(GameObject go)
        {
            List<KeyValuePair<GameObject, bool>> all = ActiveSnapshot(go);
            for (int i = 0; i < all.Count; i++) all[i] = new KeyValuePair<GameObject, bool>(all[i].Key, false);
            ApplyActive(all);
        }
        internal static List<KeyValuePair<GameObject, bool>> ActiveSnapshot(GameObject go)
        {
            List<KeyValuePair<GameObject, bool>> l = new List<KeyValuePair<GameObject, bool>>();
            Snap(go, l);
            return l;
        }
        static void Snap(GameObject go, List<KeyValuePair<GameObject, bool>> l)
        {
            l.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            foreach (Transform t in go.tr.children) Snap(t.gameObject, l);
        }
        internal static void ApplyActive(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> p in before)
            {
                bool now = p.Key.activeInHierarchy;
                if (now == p.Value) continue;
                foreach (Component c in p.Key.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null) continue;
                    if (now) AwakeAndEnable(b);
                    else { Disable(b); StopRoutines(b, null); }
                }
            }
        }

        // ---- destruction ----
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                if (go.dying) return;
                List<KeyValuePair<GameObject, bool>> all = ActiveSnapshot(go);
                foreach (KeyValuePair<GameObject, bool> p in all) p.Key.dying = true;
                ApplyActive(all);
                foreach (KeyValuePair<GameObject, bool> p in all)
                    foreach (Component c in p.Key.components.ToArray()) Farewell(c);
                foreach (KeyValuePair<GameObject, bool> p in all)
                {
                    p.Key.destroyed = true;
                    foreach (Component c in p.Key.components) c.destroyed = true;
                }
                Transform parent = go.tr.parentT;
                if ((object)parent != null) parent.children.Remove(go.tr);
                return;
            }
            if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'."); return; }
            Component comp = o as Component;
            if (comp != null)
            {
                Farewell(comp);
                comp.destroyed = true;
                comp.go.components.Remove(comp);
                return;
            }
            o.destroyed = true;
            lock (assets) assets.Remove(o);
        }
        static void Farewell(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed) return;
            Disable(b);
            StopRoutines(b, null);
            if (b.awoken) Call(b, Msgs(b).OnDestroy);
        }

        // ---- messages ----
        internal class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnGUI;
        }
        static readonly Dictionary<Type, Messages> msgCache = new Dictionary<Type, Messages>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        static Messages Msgs(MonoBehaviour b)
        {
            Type t = b.GetType();
            Messages m;
            if (!msgCache.TryGetValue(t, out m))
            {
                m = new Messages();
                foreach (FieldInfo f in typeof(Messages).GetFields()) f.SetValue(m, Pick(Methods(t, f.Name), null, false));
                msgCache[t] = m;
            }
            return m;
        }

        // The methods named so on the most derived class declaring any, private ones included, taking 0 or 1 parameter.
        internal static MethodInfo[] Methods(Type t, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(t, name);
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            found = new MethodInfo[0];
            for (Type k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(object); k = k.BaseType)
            {
                List<MethodInfo> l = new List<MethodInfo>();
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) l.Add(m);
                if (l.Count > 0) { found = l.ToArray(); break; }
            }
            methodCache[key] = found;
            return found;
        }

        static MethodInfo Pick(MethodInfo[] ms, object arg, bool allowArg)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in ms)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                if (!allowArg || one != null) continue;
                Type pt = ps[0].ParameterType;
                if (arg != null ? pt.IsInstanceOfType(arg) : !pt.IsValueType) one = m;
            }
            return arg != null ? one ?? none : none ?? one;
        }

        internal static object Call(MonoBehaviour b, MethodInfo m) { return Invoke(b, m, null); }
        static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
        internal static object CallNamed(MonoBehaviour b, string name) { return Invoke(b, Pick(Methods(b.GetType(), name), null, false), null); }
        internal static bool Send(GameObject go, string name, object arg)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool got = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                MethodInfo m = Pick(Methods(b.GetType(), name), arg, true);
                if (m == null) continue;
                got = true;
                IEnumerator e = Invoke(b, m, arg) as IEnumerator;
                if (e != null) StartRoutine(b, e, name);
            }
            return got;
        }
        internal static void Require(bool received, string name, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = e, method = method };
            routines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more || c.done) { c.done = true; return; }
            object y = c.routine.Current;
            c.wait = y;
            c.frame = Time.frameCount;
            c.child = null;
            if (y is WaitForSeconds) c.resumeTime = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is Coroutine) c.child = (Coroutine)y;
            else if (y is IEnumerator) c.child = StartRoutine(c.owner, (IEnumerator)y, null);
        }
        // phase 0: after Update; 1: end of frame; 2: after a fixed step
        static void Resume(int phase)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                object w = c.wait;
                bool ready;
                if (w is WaitForEndOfFrame) ready = phase == 1;
                else if (w is WaitForFixedUpdate) ready = phase == 2;
                else if (phase != 0) ready = false;
                else if (c.child != null) ready = c.child.done;
                else if (Time.frameCount == c.frame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.resumeTime;
                else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
                else ready = true;
                if (ready) Step(c);
            }
        }
        internal static void StopRoutines(MonoBehaviour b, string method)
        {
            foreach (Coroutine c in routines) if (c.owner == b && (method == null || c.method == method)) c.done = true;
        }
    }
}
