// Stand-in for the Unity player loop, host side: no renderer, no editor. It keeps the objects,
// sends the lifecycle messages by reflection (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationFocus, OnTrigger*), runs coroutines, loads the
// scenes that the host registers by name and steps frames. Only the start program and the tests
// call the public members of Engine; the game's scripts reach it through Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class SceneData
        {
            public string name;
        }

        private sealed class PendingLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
            public int framesLeft;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<List<Component>> _scopes = new List<List<Component>>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
        private static readonly List<PendingLoad> _pendingLoads = new List<PendingLoad>();
        private static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static int _creationCounter;
        private static int _assetDepth;
        private static float _fixedAccumulator;
        private static SceneData _buildingScene;

        internal static SceneData ActiveScene;
        internal static readonly SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };

        /// <summary>Exceptions thrown by the game's messages and coroutines; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static Engine()
        {
            Reset();
        }

        /// <summary>Forgets every object, scene, coroutine and frame count, and resets the static services.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects)
            {
                MarkDestroyed(go);
            }
            _objects.Clear();
            _scopes.Clear();
            _destroyQueue.Clear();
            _coroutines.Clear();
            _sceneBuilders.Clear();
            _pendingLoads.Clear();
            _touching.Clear();
            Exceptions.Clear();
            _assetDepth = 0;
            _fixedAccumulator = 0f;
            _buildingScene = null;
            ActiveScene = new SceneData { name = "Untitled" };
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            SystemInfo.Reset();
            QualitySettings.Reset();
            Application.Reset();
            PlayerPrefs.Reset();
        }

        /// <summary>Registers a scene: the method builds its objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action build)
        {
            _sceneBuilders[name] = build;
        }

        /// <summary>Loads a registered scene at once (single mode), as the player does for its first scene.</summary>
        public static void LoadScene(string name)
        {
            PerformLoad(name, LoadSceneMode.Single);
            ProcessDestroyQueue();
        }

        /// <summary>Builds objects into the active scene; their Awake waits until the build is done.</summary>
        public static void Build(Action build)
        {
            OpenScope();
            try
            {
                build();
            }
            finally
            {
                CloseScope();
            }
        }

        /// <summary>Builds a prefab: an asset hierarchy that gets no messages and is only instantiated.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            _assetDepth++;
            try
            {
                var root = new GameObject(name);
                build(root);
                return root;
            }
            finally
            {
                _assetDepth--;
            }
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            float frameDeltaTime = Time.deltaTime;
            // The frame's delta is not capped by a maximum delta time as in Unity, so a long step
            // runs as many fixed updates as fit into it. For example, a deltaTime of 1 with the
            // default 0.02 fixed step runs roughly 50.
            while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                // Inside FixedUpdate and the trigger messages deltaTime is the fixed step, as in Unity.
                Time.SetDeltaTime(Time.fixedDeltaTime);
                // Time.time keeps the frame's value during these calls, whereas in Unity it reads
                // as the fixed-step time inside FixedUpdate.
                SendToAll("FixedUpdate", true);
                StepTriggers();
            }
            Time.SetDeltaTime(frameDeltaTime);
            SendToAll("Update", true);
            TickCoroutines();
            SendToAll("LateUpdate", true);
            Input.EndFrame();
            ProcessDestroyQueue();
            ProcessLoads();
            ProcessDestroyQueue();
        }

        /// <summary>Steps frames for the given number of (unscaled) seconds.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0f; t < seconds - 1e-5f; t += deltaTime)
            {
                Step(deltaTime);
            }
        }

        /// <summary>Tells every active script that the application gained or lost focus.</summary>
        public static void SendApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.isActiveAndEnabled)
                {
                    Invoke(mb, "OnApplicationFocus", new object[] { focus });
                }
            }
        }

        /// <summary>What the screen shows: the text of every active Text, in hierarchy order.</summary>
        public static List<string> ActiveTexts()
        {
            var texts = new List<string>();
            foreach (GameObject go in _objects)
            {
                if (go.transform.parent == null)
                {
                    foreach (UI.Text text in go.GetComponentsInChildren<UI.Text>(false))
                    {
                        if (text.enabled)
                        {
                            texts.Add(text.text);
                        }
                    }
                }
            }
            return texts;
        }

        internal static void Register(GameObject go)
        {
            go._order = _creationCounter++;
            if (_assetDepth > 0)
            {
                go._isAsset = true;
                return;
            }
            go._scene = _buildingScene ?? ActiveScene;
            _objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return _objects.ToArray();
        }

        internal static IEnumerable<GameObject> RootsOf(SceneData scene)
        {
            foreach (GameObject go in _objects)
            {
                if (go.transform.parent == null && go._scene == scene && !go._destroyed)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<T> FindActive<T>()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (go._destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (c is T t && !c._destroyed)
                    {
                        yield return t;
                    }
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects)
            {
                foreach (Component c in go._components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        // ---- lifecycle ----

        private static void OpenScope()
        {
            _scopes.Add(new List<Component>());
        }

        private static void CloseScope()
        {
            List<Component> pending = _scopes[_scopes.Count - 1];
            _scopes.RemoveAt(_scopes.Count - 1);
            if (_scopes.Count > 0)
            {
                _scopes[_scopes.Count - 1].AddRange(pending);
                return;
            }
            var sorted = new List<Component>(pending);
            sorted.Sort((a, b) =>
            {
                int byOrder = ExecutionOrder(a).CompareTo(ExecutionOrder(b));
                return byOrder != 0 ? byOrder : a._order.CompareTo(b._order);
            });
            foreach (Component c in sorted)
            {
                if (!c._destroyed && c._gameObject.activeInHierarchy)
                {
                    Activate(c);
                }
            }
        }

        private static int ExecutionOrder(Component c)
        {
            return c.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
        }

        internal static void OnComponentAdded(Component c)
        {
            c._order = _creationCounter++;
            if (c._gameObject._isAsset || c is Transform)
            {
                return;
            }
            if (_scopes.Count > 0)
            {
                _scopes[_scopes.Count - 1].Add(c);
            }
            else if (c._gameObject.activeInHierarchy)
            {
                Activate(c);
            }
        }

        private static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb))
            {
                return;
            }
            if (!mb._awoken)
            {
                if (_scopes.Count > 0)
                {
                    if (!_scopes[_scopes.Count - 1].Contains(mb))
                    {
                        _scopes[_scopes.Count - 1].Add(mb);
                    }
                    return;
                }
                mb._awoken = true;
                Invoke(mb, "Awake", null);
            }
            if (mb.enabled && !mb._enableCalled && !mb._destroyed && mb._gameObject.activeInHierarchy)
            {
                mb._enableCalled = true;
                Invoke(mb, "OnEnable", null);
            }
        }

        private static void Deactivate(Component c)
        {
            if (c._enableCalled)
            {
                c._enableCalled = false;
                Invoke((MonoBehaviour)c, "OnDisable", null);
            }
        }

        private static List<GameObject> Hierarchy(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                list.Add(go);
                for (int i = go.transform._children.Count - 1; i >= 0; i--)
                {
                    stack.Push(go.transform._children[i].gameObject);
                }
            }
            return list;
        }

        internal static void OnHierarchyActivated(GameObject root)
        {
            if (root._isAsset || root._destroyed || !root.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject go in Hierarchy(root))
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._destroyed && go.activeInHierarchy)
                    {
                        Activate(c);
                    }
                }
            }
        }

        internal static void OnHierarchyDeactivating(GameObject root)
        {
            if (root._isAsset || !root.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject go in Hierarchy(root))
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    Deactivate(c);
                    if (c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb);
                    }
                }
            }
        }

        internal static void OnReparented(GameObject go, bool wasActive)
        {
            if (!wasActive && go.activeInHierarchy)
            {
                OnHierarchyActivated(go);
            }
        }

        internal static void OnBehaviourEnabledChanged(Behaviour b)
        {
            if (b._gameObject == null || b._gameObject._isAsset || !b._gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Activate(b);
            }
            else
            {
                Deactivate(b);
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb._started && mb._awoken && !mb._destroyed && mb.isActiveAndEnabled)
                {
                    mb._started = true;
                    object result = Invoke(mb, "Start", null);
                    if (result is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
        }

        private static void SendToAll(string message, bool startedOnly)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb._destroyed && (!startedOnly || mb._started) && mb.isActiveAndEnabled)
                {
                    Invoke(mb, message, null);
                }
            }
        }

        /// <summary>Calls a message method by name, with any access, as Unity does.</summary>
        internal static object Invoke(MonoBehaviour target, string name, object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), name, args?.Length ?? 0);
            if (method == null && args != null)
            {
                method = FindMethod(target.GetType(), name, 0);
                args = null;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, target.GetType().Name + "." + name);
                return null;
            }
        }

        private static void Report(Exception e, string where)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine("Exception in " + where + ": " + e);
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (_methods.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A method is chosen by name and parameter count alone. Unity also checks that
                    // the parameter types fit the message before calling it.
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            _methods[key] = found;
            return found;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null || !owner._gameObject.activeInHierarchy)
            {
                // Unity logs an error when a coroutine is started on an inactive object. Here the
                // call only returns null.
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines)
            {
                if (c.owner == owner)
                {
                    c.Stop();
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e, c.owner.GetType().Name + " coroutine");
                    c.Stop();
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.Stop();
                        // As in Unity, a coroutine waiting on this one goes on in the same frame.
                        foreach (Coroutine waiting in _coroutines.ToArray())
                        {
                            if (waiting.wait == c && !waiting.done && !waiting.owner._destroyed && waiting.owner._gameObject.activeInHierarchy)
                            {
                                Advance(waiting);
                            }
                        }
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (current is Coroutine finished && finished.done)
                {
                    continue;
                }
                c.wait = current;
                c.resumeFrame = Time.frameCount + 1;
                if (current is WaitForSeconds seconds)
                {
                    c.resumeTime = Time.time + seconds.m_Seconds;
                }
                else if (current is WaitForSecondsRealtime realtime)
                {
                    c.resumeTime = Time.unscaledTime + realtime.waitTime;
                }
                return;
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _:
                    return Time.time >= c.resumeTime - 1e-5f;
                case WaitForSecondsRealtime _:
                    return Time.unscaledTime >= c.resumeTime - 1e-5f;
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return Time.frameCount >= c.resumeFrame;
            }
        }

        private static void TickCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.done)
                {
                    continue;
                }
                if (c.owner._destroyed || !c.owner._gameObject.activeInHierarchy)
                {
                    c.Stop();
                    continue;
                }
                if (Ready(c))
                {
                    Advance(c);
                }
            }
            _coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsNull(obj) || obj._destroyQueued)
            {
                return;
            }
            obj._destroyQueued = true;
            _destroyQueue.Add(obj);
        }

        private static void ProcessDestroyQueue()
        {
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> hierarchy = Hierarchy(go);
                if (go.activeInHierarchy)
                {
                    OnHierarchyDeactivating(go);
                }
                foreach (GameObject member in hierarchy)
                {
                    foreach (Component c in member._components.ToArray())
                    {
                        if (c._awoken && !c._destroyed)
                        {
                            Invoke((MonoBehaviour)c, "OnDestroy", null);
                        }
                    }
                }
                if (go.transform._parent != null)
                {
                    go.transform._parent._children.Remove(go.transform);
                }
                foreach (GameObject member in hierarchy)
                {
                    MarkDestroyed(member);
                    _objects.Remove(member);
                }
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component._gameObject.activeInHierarchy)
                {
                    Deactivate(component);
                }
                if (component._awoken && component is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Invoke(mb, "OnDestroy", null);
                }
                component._destroyed = true;
                component._gameObject._components.Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (Component c in go._components)
            {
                c._destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
        }

        // ---- scenes ----

        internal static Scene GetActiveScene()
        {
            return new Scene(ActiveScene);
        }

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode, bool async)
        {
            // An async load always finishes after a fixed number of frames here, whatever the
            // scene holds. With framesLeft 3, the next three ProcessLoads calls raise progress to
            // 0.3, 0.6 and 0.9, and the fourth builds the scene. In Unity the time depends on the
            // scene's content.
            var load = new PendingLoad { name = name, mode = mode, operation = new AsyncOperation(), framesLeft = async ? 3 : 0 };
            _pendingLoads.Add(load);
            return load.operation;
        }

        private static void ProcessLoads()
        {
            foreach (PendingLoad load in _pendingLoads.ToArray())
            {
                if (load.framesLeft > 0)
                {
                    load.framesLeft--;
                    load.operation.m_Progress = Math.Min(0.9f, load.operation.m_Progress + 0.3f);
                    continue;
                }
                _pendingLoads.Remove(load);
                PerformLoad(load.name, load.mode);
                load.operation.m_Progress = 1f;
                load.operation.m_IsDone = true;
            }
        }

        private static void PerformLoad(string name, LoadSceneMode mode)
        {
            if (!_sceneBuilders.TryGetValue(name, out Action build))
            {
                // Unity logs an error and loads nothing for a scene it cannot find. Here the call
                // throws, and the exception propagates out of Engine.Step or Engine.LoadScene.
                throw new InvalidOperationException("Scene '" + name + "' is not registered with Engine.RegisterScene.");
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (!go._destroyed && go.transform.parent == null && go._scene != DontDestroyScene)
                    {
                        DestroyNow(go);
                    }
                }
                _touching.Clear();
            }
            var scene = new SceneData { name = name };
            if (mode == LoadSceneMode.Single)
            {
                ActiveScene = scene;
            }
            OpenScope();
            SceneData outer = _buildingScene;
            _buildingScene = scene;
            try
            {
                build();
            }
            finally
            {
                _buildingScene = outer;
                CloseScope();
            }
        }

        // ---- physics ----

        private static void StepTriggers()
        {
            var colliders = new List<Collider>();
            foreach (Collider c in FindActive<Collider>())
            {
                if (c.enabled)
                {
                    colliders.Add(c);
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // Any enabled pair on different objects reports when either collider is a
                    // trigger. Unity also needs a Rigidbody on one of the two and honours the
                    // layer collision matrix; neither is checked in this stub.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                string message = _touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(a, b, message);
            }
            foreach (var pair in new List<(Collider, Collider)>(_touching))
            {
                if (!now.Contains(pair))
                {
                    _touching.Remove(pair);
                    if (!pair.Item1._destroyed && !pair.Item2._destroyed && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                    {
                        Notify(pair.Item1, pair.Item2, "OnTriggerExit");
                    }
                }
            }
            _touching.UnionWith(now);
        }

        private static void Notify(Collider a, Collider b, string message)
        {
            a.gameObject.SendMessage(message, b);
            b.gameObject.SendMessage(message, a);
        }

        internal static List<Collider> Overlap(Vector3 position, float radius, int layerMask)
        {
            var list = new List<Collider>();
            foreach (Collider c in FindActive<Collider>())
            {
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.DistanceTo(position) <= radius)
                {
                    list.Add(c);
                }
            }
            return list;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void SetDeltaTime(float dt)
        {
            deltaTime = dt;
        }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }
    }

    /// <summary>
    /// Only isDone and progress are given. Unity's AsyncOperation also has allowSceneActivation,
    /// priority and a completed event.
    /// </summary>
    public class AsyncOperation
    {
        internal float m_Progress;
        internal bool m_IsDone;

        public bool isDone => m_IsDone;

        public float progress => m_Progress;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// Only name and GetRootGameObjects are given. Unity's Scene also reports path, buildIndex and
    /// isLoaded.
    /// </summary>
    public struct Scene
    {
        private readonly Engine.SceneData _data;

        internal Scene(Engine.SceneData data)
        {
            _data = data;
        }

        public string name => _data?.name;

        public GameObject[] GetRootGameObjects()
        {
            return new List<GameObject>(Engine.RootsOf(_data)).ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.GetActiveScene();
        }

        /// <summary>Loads at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.QueueLoad(sceneName, LoadSceneMode.Single, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.QueueLoad(sceneName, LoadSceneMode.Single, true);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.QueueLoad(sceneName, mode, true);
        }
    }
}
