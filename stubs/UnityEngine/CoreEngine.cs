// Stand-in for the Unity engine's player loop: not the real engine. The host calls Engine.Frame(delta)
// to run one frame; objects, messages, coroutines, Invoke, delayed destroys and scene loads live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Waiting;
        internal float m_WaitUntil;
        internal bool m_Done;
        internal int m_StepFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 here; Unity reports the progress in between while a load runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        /// <summary>
        /// Never read by the engine, so a requested scene still loads at the end of the frame,
        /// unlike Unity, which holds the load back while this is false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Stored but has no effect on the order of loads here.
        /// </summary>
        public int priority { get; set; }
    }

    public static class Engine
    {
        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<string> _sceneOrder = new List<string>();
        private static int _suspend;
        private static string _pendingScene;
        private static AsyncOperation _pendingOperation;

        /// <summary>Every exception a message threw; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static void Register(GameObject go) { _objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects()
        {
            return _objects.Where(g => !g.m_Destroyed && !g.m_IsAsset && !g.transform.root.gameObject.m_IsAsset).ToArray();
        }
        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.m_Children.ToArray())
                foreach (GameObject g in Hierarchy(c.gameObject)) yield return g;
        }

        // ---- scenes -------------------------------------------------------------------------

        /// <summary>Registers the code that builds a scene; build indices follow the order of registration.</summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!_sceneOrder.Contains(name)) _sceneOrder.Add(name);
            _sceneBuilders[name] = build;
        }
        internal static int SceneIndex(string name) { return _sceneOrder.IndexOf(name); }
        internal static string SceneName(int index) { return index >= 0 && index < _sceneOrder.Count ? _sceneOrder[index] : null; }

        internal static AsyncOperation RequestScene(string name)
        {
            if (!_sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            _pendingScene = name;
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        /// <summary>Loads a scene now: destroys what is not kept and runs the scene's builder.</summary>
        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in _objects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy && !go.m_IsAsset) DestroyNow(go);
            SceneManagement.SceneManager.SetActive(name);
            Build(_sceneBuilders[name]);
            int index = SceneIndex(name);
            foreach (GameObject go in LiveObjects().ToArray())
                if (go.activeInHierarchy) go.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Runs code that creates objects with Awake and OnEnable held back until it returns, as a scene load does.</summary>
        public static void Build(Action build)
        {
            int before = _objects.Count;
            _suspend++;
            try { build(); }
            finally { _suspend--; }
            if (_suspend == 0)
                foreach (GameObject go in _objects.ToArray()) if (go.transform.parent == null && !go.m_Destroyed) RefreshActive(go);
        }

        /// <summary>Marks a GameObject hierarchy as an asset (a prefab): it takes no messages and is found by no search.</summary>
        public static T Asset<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
            {
                go.m_IsAsset = true;
                RefreshActive(go);
            }
            return obj;
        }

        // ---- messages -----------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            if (_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
                if (found != null) break;
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name (private and inherited too); false when there is none.</summary>
        internal static bool CallMessage(Object target, string name, object arg = null, bool withArgument = false)
        {
            MethodInfo m = FindMethod(target.GetType(), name, withArgument);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator))
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static void ComponentAdded(Component c)
        {
            if (_suspend > 0 || !c.gameObject.m_NotifiedActive) return;
            if (c is MonoBehaviour mb)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (c is Behaviour b) RefreshBehaviour(b);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable where a hierarchy's active state changed since last time.</summary>
        internal static void RefreshActive(GameObject root)
        {
            if (_suspend > 0) return;
            foreach (GameObject go in Hierarchy(root).ToArray())
            {
                bool active = go.activeInHierarchy;
                if (active == go.m_NotifiedActive) continue;
                go.m_NotifiedActive = active;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (active && c is MonoBehaviour mb && !mb.m_Awoken)
                    {
                        mb.m_Awoken = true;
                        CallMessage(mb, "Awake");
                        if (!go.m_NotifiedActive) break;
                    }
                    if (c is Behaviour b) RefreshBehaviour(b);
                }
                if (!active) StopCoroutines(go);
            }
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (_suspend > 0) return;
            bool on = b.enabled && b.gameObject.m_NotifiedActive && !b.m_Destroyed;
            if (on == b.m_Enabled) return;
            b.m_Enabled = on;
            CallMessage(b, on ? "OnEnable" : "OnDisable");
        }

        // ---- coroutines and Invoke ----------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine };
            if (routine == null || !owner.gameObject.activeInHierarchy)
            {
                if (routine != null) Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive");
                c.m_Done = true;
                return c;
            }
            c.m_Stack.Push(routine);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in _coroutines.ToArray())
                if (c.m_Owner == (object)owner && match(c)) { c.m_Done = true; _coroutines.Remove(c); }
        }
        private static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine c in _coroutines.ToArray())
                if (c.m_Owner.m_GameObject == go) { c.m_Done = true; _coroutines.Remove(c); }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_Waiting;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (c.m_StepFrame == Time.frameCount) return false; // resumes on a later frame, as in Unity
            // A WaitForFixedUpdate resumes like a plain yield on a later frame, not after a fixed
            // physics step as in Unity.
            if (w == null || w is WaitForFixedUpdate) return true;
            if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil;
            if (w is Coroutine inner) return inner.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        private static void Step(Coroutine c)
        {
            c.m_StepFrame = Time.frameCount;
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Report(e);
                    more = false;
                    c.m_Stack.Clear();
                    c.m_Stack.Push(top);
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        _coroutines.Remove(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Waiting = y;
                if (y is WaitForSeconds ws) c.m_WaitUntil = Time.time + ws.m_Seconds;
                return;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed || !Ready(c, endOfFrame)) continue;
                Step(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        private static void RunInvokes()
        {
            foreach (Invocation i in _invokes.OrderBy(i => i.time).ToArray())
            {
                if (i.time > Time.time || !_invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.time += i.repeat;
                else _invokes.Remove(i);
                if (i.owner.m_Destroyed) { _invokes.Remove(i); continue; }
                CallMessage(i.owner, i.method);
            }
        }

        // ---- destroy ------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float time)
        {
            if (!_destroys.Any(d => d.Key == (object)obj)) _destroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.m_NotifiedActive;
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (GameObject g in Hierarchy(go).ToArray())
                {
                    g.m_ActiveSelf = g.m_ActiveSelf && wasActive;
                    if (g.m_NotifiedActive)
                    {
                        g.m_NotifiedActive = false;
                        foreach (Component c in g.m_Components.ToArray()) if (c is Behaviour b) RefreshBehaviour(b);
                    }
                    StopCoroutines(g);
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken) CallMessage(mb, "OnDestroy");
                        c.m_Destroyed = true;
                        _invokes.RemoveAll(i => i.owner == (object)c);
                    }
                    g.m_Destroyed = true;
                    _objects.Remove(g);
                }
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform is ignored without a message here; Unity refuses it and
                // logs an error.
                if (comp is Transform) return;
                comp.m_Destroyed = true;
                if (comp is Behaviour b && b.m_Enabled) { b.m_Enabled = false; CallMessage(b, "OnDisable"); }
                if (comp is MonoBehaviour mb)
                {
                    StopCoroutines(mb, c => true);
                    if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                }
                comp.gameObject.m_Components.Remove(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        // ---- the frame ----------------------------------------------------------------------

        private static IEnumerable<Behaviour> Running()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.m_NotifiedActive || go.m_Destroyed) continue;
                foreach (Component c in go.m_Components) if (c is MonoBehaviour b && b.m_Enabled) list.Add(b);
            }
            return list;
        }

        /// <summary>Runs one frame of the given real length.</summary>
        public static void Frame(float delta)
        {
            Time.Advance(delta);
            foreach (Behaviour b in Running())
                if (!b.m_Started && b.m_Enabled && !b.m_Destroyed) { b.m_Started = true; CallMessage(b, "Start"); }
            foreach (Behaviour b in Running())
                if (b.m_Started && b.m_Enabled && !b.m_Destroyed) CallMessage(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            // Physics runs once per frame with this frame's length, and no FixedUpdate message is
            // sent, unlike Unity, which steps physics and FixedUpdate in fixed steps of
            // Time.fixedDeltaTime.
            Physics2D.Simulate(Time.deltaTime);
            Animator.StepAll(Time.deltaTime);
            Renderer.UpdateVisibility();
            foreach (Behaviour b in Running())
                if (b.m_Started && b.m_Enabled && !b.m_Destroyed) CallMessage(b, "LateUpdate");
            RunCoroutines(true);
            // The scene load comes before the destroys, so what the new scene's Awake destroys (a
            // second copy of a kept singleton) is gone before the next frame's Start, as in Unity.
            if (_pendingScene != null)
            {
                string name = _pendingScene;
                AsyncOperation op = _pendingOperation;
                _pendingScene = null;
                LoadSceneNow(name);
                op.isDone = true;
            }
            foreach (KeyValuePair<Object, float> d in _destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                _destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>Runs frames of the given length until the given game seconds of real time have passed.</summary>
        public static void Run(float seconds, float delta = 1f / 60f)
        {
            for (int i = Mathf.RoundToInt(seconds / delta); i > 0; i--) Frame(delta);
        }

        /// <summary>Destroys everything and resets the engine's state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray()) if (!go.m_Destroyed) DestroyNow(go);
            _objects.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _pendingScene = null;
            Exceptions.Clear();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.SetActive(null);
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
            {
                MethodInfo reset = t.GetMethod("ResetStatics", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (reset != null && t.Namespace != null) reset.Invoke(null, null);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Before any scene is loaded, the active scene has no name and reports itself invalid,
        /// where Unity always has a loaded active scene.
        /// </summary>
        private static Scene _active = new Scene { buildIndex = -1 };

        internal static void SetActive(string name)
        {
            _active = new Scene { name = name, buildIndex = name == null ? -1 : Engine.SceneIndex(name) };
        }

        public static Scene GetActiveScene() { return _active; }
        /// <summary>
        /// Always 1, since every load replaces the one scene.
        /// </summary>
        public static int sceneCount { get { return 1; } }

        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        /// <summary>
        /// The mode is ignored: an Additive load replaces the scene just as a Single one does,
        /// unlike Unity.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(Engine.SceneName(sceneBuildIndex)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestScene(sceneName); }
        /// <summary>
        /// As above, Additive is treated as Single here.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestScene(Engine.SceneName(sceneBuildIndex)); }
    }
}
