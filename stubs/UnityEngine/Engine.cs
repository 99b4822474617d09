// Stand-in for the engine (UnityEngine): the player loop that the engine's player runs. It keeps
// the scene's objects, calls the scripts' Awake/OnEnable/Start/Update/LateUpdate/OnDestroy,
// resumes coroutines, loads scenes from the recipes a host registers and destroys at the end of
// a frame. One frame is 1/60 s of game time; nothing reads the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public const float FixedStep = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static int serial, building;
        static bool prefabMode;
        static double fixedAccumulator;

        /// <summary>Every log line and scene load goes here (the host prints it).</summary>
        public static Action<string> Output = s => { };
        /// <summary>Runs after the scripts' Update and coroutines each frame (animation sampling).</summary>
        internal static Action AfterUpdate = () => { };
        /// <summary>Runs after each FixedUpdate step (2D physics).</summary>
        internal static Action PhysicsStep = () => { };
        /// <summary>Runs at the start and at the end of each frame (input).</summary>
        internal static Action FrameStart = () => { }, FrameEnd = () => { };
        internal static Action OnReset = () => { };

        /// <summary>Errors the scripts logged (an exception in a script is logged as an error, as the engine does).</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>The scene names loads were asked for, in order.</summary>
        public static readonly List<string> LoadRequests = new List<string>();
        public static int FrameCount { get; private set; }

        internal static int NextSerial() { return ++serial; }

        /// <summary>A fresh world: no objects, no scenes loaded, time 0, prefs read again from their file.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            pendingLoads.Clear();
            scenes.Clear();
            prefabs.Clear();
            Errors.Clear();
            LoadRequests.Clear();
            Coroutines.Clear();
            Time.Reset();
            FrameCount = 0;
            fixedAccumulator = 0;
            building = 0;
            prefabMode = false;
            Application.Reset(persistentDataPath);
            PlayerPrefs.Reload();
            Resources.Reset();
            OnReset();
        }

        public static void RegisterScene(string name, Action recipe) { scenes[name] = recipe; }

        /// <summary>Builds an object outside the scene: never updated, found or destroyed by a load.</summary>
        public static T BuildPrefab<T>(Func<T> build) where T : Object
        {
            bool was = prefabMode;
            prefabMode = true;
            building++;
            try { return build(); }
            finally { building--; prefabMode = was; }
        }

        /// <summary>A prefab that Resources.Load finds under a path.</summary>
        public static void RegisterResource(string path, Object prefab) { prefabs[path] = prefab; }

        internal static Object FindResource(string path)
        {
            Object o;
            return prefabs.TryGetValue(path, out o) ? o : null;
        }

        internal static void RequestLoad(string name, bool additive)
        {
            LoadRequests.Add(name);
            pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
        }

        internal static void Register(GameObject go)
        {
            if (prefabMode) go.isPrefab = true;
            else objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(o => !o.destroyed).ToList();
        }

        static bool IsScene(GameObject go) { return !go.isPrefab; }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || !IsScene(c.gameObject)) return;
            behaviours.Add(mb);
            if (building == 0 && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.enabledRaw && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
            }
        }

        internal static void Activated(GameObject go)
        {
            if (building > 0 || !IsScene(go)) return;
            foreach (GameObject g in Tree(go).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Sleep(mb);
                    Coroutines.Stop(mb, c => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || building > 0 || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledRaw) Wake(mb);
            else Sleep(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.pendingDestroy) return;
            if (delay <= 0f) obj.pendingDestroy = true;
            toDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeDouble + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivated(go);
                var tree = Tree(go).ToList();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                }
                go.transform.DetachRaw();
                foreach (GameObject g in tree) g.destroyed = true;
                objects.RemoveAll(o => o.destroyed);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Sleep(mb);
                Coroutines.Stop(mb, x => true);
                if (mb.awoken) Messages.Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        static void ProcessLoads()
        {
            while (pendingLoads.Count > 0)
            {
                var load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                Action recipe;
                if (!scenes.TryGetValue(load.Key, out recipe))
                {
                    Debug.LogError("Level '" + load.Key + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                    continue;
                }
                if (!load.Value)
                {
                    foreach (GameObject go in objects.ToList())
                    {
                        if (!go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
                    }
                    Application.loadedLevelNameValue = load.Key;
                }
                Output((load.Value ? "[scene+] " : "[scene] ") + load.Key);
                Build(recipe);
            }
        }

        /// <summary>Runs a recipe, then wakes what it made, as a scene's objects wake after the scene is read.</summary>
        public static void Build(Action recipe)
        {
            building++;
            try { recipe(); }
            finally { building--; }
            if (building > 0) return;
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            FrameCount++;
            ProcessLoads();
            Time.Advance();
            FrameStart();

            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started || !mb.awoken || !mb.enabledRaw) continue;
                mb.started = true;
                object r = Messages.Call(mb, "Start");
                if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
            }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= FixedStep - 1e-7)
            {
                fixedAccumulator -= FixedStep;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabledRaw) Messages.Call(mb, "FixedUpdate");
                PhysicsStep();
                Time.inFixedStep = false;
            }

            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabledRaw) Messages.Call(mb, "Update");
            Coroutines.Resume();
            AfterUpdate();
            foreach (MonoBehaviour mb in Live()) if (mb.started && mb.enabledRaw) Messages.Call(mb, "LateUpdate");
            GUI.BeginPass();
            // OnGUI runs once per frame here. The engine calls it at least twice a frame, once for
            // layout and once for repaint, plus once for each input event.
            foreach (MonoBehaviour mb in Live()) if (mb.enabledRaw) Messages.Call(mb, "OnGUI");
            GUI.EndPass();

            var due = toDestroy.Where(p => p.Value <= Time.timeDouble + 1e-9).ToList();
            foreach (var p in due)
            {
                toDestroy.Remove(p);
                DestroyNow(p.Key);
            }
            FrameEnd();
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(mb => !mb.destroyed && mb.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>Sends a message to every script (the engine's OnApplicationPause).</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (MonoBehaviour mb in Live()) Messages.Call(mb, message, value);
        }

        internal static void LogError(string s) { Errors.Add(s); }
    }

    /// <summary>Finds and calls methods by name, as the engine's messages do.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most derived method of that name taking that many parameters, of any access.</summary>
        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(Flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static object Call(Component target, string name, object value = null, bool withValue = false)
        {
            MethodInfo m = withValue || value != null ? Find(target.GetType(), name, 1) : null;
            object[] args = null;
            if (m != null) args = new[] { Convert(value, m.GetParameters()[0].ParameterType) };
            else m = Find(target.GetType(), name, 0);
            if (m == null) return null;
            return Invoke(target, m, args);
        }

        internal static object Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                // Any message method that returns an IEnumerator is started as a coroutine here.
                // The engine does this for Start and for event messages such as the collision
                // ones. It logs an error instead when Update, LateUpdate or FixedUpdate are
                // written as coroutines.
                if (r is IEnumerator && m.Name != "Start" && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
                return r;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + target.GetType().Name + "." + m.Name + ")\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (value is IConvertible && (type.IsPrimitive || type.IsEnum))
            {
                return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
            }
            return value;
        }

        /// <summary>SendMessage: every component of the object that has the method; no receiver is an error.</summary>
        internal static void Send(GameObject go, string name, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed) continue;
                MethodInfo m = Find(c.GetType(), name, 1);
                object[] args = null;
                if (m != null) args = new[] { Convert(value, m.GetParameters()[0].ParameterType) };
                else m = Find(c.GetType(), name, 0);
                if (m == null) continue;
                received = true;
                Invoke(c, m, args);
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }

    /// <summary>The coroutines of every behaviour, resumed after Update each frame.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.owner == (object)owner && which(c)) Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (in coroutine of " + c.owner.GetType().Name + ")\n" + e.StackTrace);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object y = c.routine.Current;
            c.yieldFrame = Engine.FrameCount;
            c.waitFor = y;
            if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator) c.waitFor = c.owner.StartCoroutine((IEnumerator)y);
        }

        static bool Ready(Coroutine c)
        {
            if (Engine.FrameCount <= c.yieldFrame) return false;
            if (c.waitFor is WaitForSeconds) return Time.time >= c.resumeAt - 1e-5f;
            if (c.waitFor is Coroutine) return ((Coroutine)c.waitFor).done;
            // Any other yielded value resumes on the next frame after Update, including the
            // engine's WaitForEndOfFrame and WaitForFixedUpdate. The engine resumes those at the
            // end of the frame, or after the next fixed step.
            return true;
        }

        internal static void Resume()
        {
            foreach (Coroutine c in running.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c)) Step(c);
            }
        }
    }
}
