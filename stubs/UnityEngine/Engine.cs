// Stand-in for the Unity engine's player loop: frame order, messages, coroutines, Invoke, Destroy, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Unity's fixedTime advances in steps of fixedDeltaTime; this stub returns time instead.
        /// </summary>
        public static float fixedTime => time;
        /// <summary>
        /// Unity smooths this value over recent frames; this stub returns the latest deltaTime.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    // Drives the engine: one Step is one frame. The Player calls it 30 times a second; tests call it with a chosen delta time.
    public static class PlayerLoop
    {
        // Runs after the behaviours' Update, where a tween engine's own update runs in the engine.
        public static event Action Updating;
        public static event Action LateUpdating;

        // Raised when Reset starts, so outside code can drop what it keeps for the run.
        public static event Action Resetting;

        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            // Unity reads realtimeSinceStartup from the real clock. Here it moves only by the
            // stepped delta and by Background.
            Time.realtimeSinceStartup += deltaTime;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            Engine.RunTimedDestroys();
            Engine.RunStarts();
            // FixedUpdate runs exactly once per Step, whatever fixedDeltaTime is. Unity runs it
            // once for each fixed step that fits in the elapsed time, which can be none. For
            // example, a Step of 0.1 with fixedDeltaTime 0.02 gives one call here and five in
            // Unity.
            Engine.Broadcast("FixedUpdate");
            Engine.RunCoroutines(Engine.WaitKind.FixedUpdate);
            Engine.Broadcast("Update");
            Updating?.Invoke();
            Engine.RunInvokes();
            Engine.RunCoroutines(Engine.WaitKind.Frame);
            Engine.Broadcast("LateUpdate");
            LateUpdating?.Invoke();
            Engine.RunCoroutines(Engine.WaitKind.EndOfFrame);
            Engine.RunDestroys();
            Input.EndFrame();
        }

        public static void Step(float deltaTime, int frames)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        // Steps frames of the given length until the given number of seconds of game time have passed.
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            float end = Time.time + seconds - deltaTime * 0.01f;
            while (Time.time < end) Step(deltaTime);
        }

        // The program goes to the background for the given seconds of real time and comes back:
        // no frames run meanwhile, only the real-time clock moves on.
        public static void Background(float seconds)
        {
            SetFocus(false);
            Time.realtimeSinceStartup += seconds;
            Time.unscaledTime += seconds;
            SetFocus(true);
        }

        // Sends OnApplicationFocus/OnApplicationPause to every live behaviour.
        public static void SetFocus(bool focus)
        {
            Application.isFocused = focus;
            Engine.Broadcast("OnApplicationFocus", focus);
            Engine.Broadcast("OnApplicationPause", !focus);
        }

        // Every root object, active or not, those kept by DontDestroyOnLoad included.
        public static GameObject[] RootObjects() => SceneManagement.SceneManager.AllRoots().ToArray();

        // Destroys every object, clears the scene, the stores and the time: a fresh start for the next run.
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject root in SceneManagement.SceneManager.AllRoots().ToArray()) Engine.DestroyNow(root);
            Engine.Clear();
            SceneManagement.SceneManager.Clear();
            Updating = null;
            LateUpdating = null;
            PlayerPrefs.DeleteAll();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.SetTouches();
        }
    }

    internal static class Engine
    {
        internal enum WaitKind { Frame, Seconds, EndOfFrame, FixedUpdate, Routine }

        sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<MonoBehaviour> s_Live = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_LiveSet = new HashSet<MonoBehaviour>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_TimedDestroys = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            s_Live.Clear();
            s_LiveSet.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
        }

        internal static bool NeedsRectTransform(Type t)
        {
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (b.Namespace == "UnityEngine.UI" || b.Name == "Canvas" || b.Name == "CanvasGroup") return true;
            }
            return false;
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name + "/" + argCount);
            if (s_Methods.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount || (argCount == 1 && n == 0))
                    {
                        if (found == null || n == argCount) found = m;
                        if (n == argCount) break;
                    }
                }
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        // Calls a message by name; returns what it returned, or null. Exceptions are logged, as the engine does.
        internal static object Call(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, hasArg || arg != null ? 1 : 0);
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg != null ? 1 : 0);
            if (m == null) return false;
            Call(mb, name, arg);
            return true;
        }

        static void Message(MonoBehaviour mb, string name)
        {
            object r = Call(mb, name);
            // Here any message that returns an IEnumerator is started as a coroutine, including
            // Awake, OnEnable and Update. Unity runs Start that way, but not Awake, OnEnable or
            // Update.
            if (r is IEnumerator e && mb.gameObject != null && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Live.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Started && mb.isActiveAndEnabled) Message(mb, message);
            }
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Live.ToArray())
            {
                if (!mb.m_Destroyed && mb.isActiveAndEnabled) Call(mb, message, arg, true);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.m_IsAsset) return;
            s_Live.Add(mb);
            s_LiveSet.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Message(mb, "Awake");
            }
            if (!mb.m_Destroyed && mb.enabled && !mb.m_OnEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Message(mb, "OnEnable");
            }
        }

        // Objects created by views and Instantiate wake once their whole hierarchy is in place.
        internal static void Register(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants())
            {
                foreach (Component c in t.gameObject.m_Components)
                {
                    if (c is MonoBehaviour mb && s_LiveSet.Add(mb)) s_Live.Add(mb);
                }
            }
            if (root.activeInHierarchy) Activate(root);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && s_LiveSet.Contains(mb)) Wake(mb);
                if (!go.activeInHierarchy) return;
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go) => DeactivateTree(go);

        internal static void DeactivateTree(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                foreach (Component c in t.gameObject.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    foreach (Coroutine co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
                    if (mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Message(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !s_LiveSet.Contains(mb) || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Message(mb, "OnDisable");
            }
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Live.ToArray())
            {
                if (!mb.m_Started && !mb.m_Destroyed && mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Message(mb, "Start");
                }
            }
        }

        // Coroutines ---------------------------------------------------------------------------

        internal static void StepCoroutine(Coroutine co, bool first)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        StopCoroutine(co);
                        return;
                    }
                    continue;
                }
                object cur = top.Current;
                co.m_WaitFrame = Time.frameCount;
                switch (cur)
                {
                    case null:
                        co.m_Wait = WaitKind.Frame;
                        return;
                    case WaitForSeconds ws:
                        co.m_Wait = WaitKind.Seconds;
                        co.m_WaitUntil = Time.time + ws.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Wait = WaitKind.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        co.m_Wait = WaitKind.FixedUpdate;
                        return;
                    case Coroutine other:
                        co.m_Wait = other;
                        if (other.m_Done) continue;
                        return;
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting) continue;
                        co.m_Wait = custom;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        // Any other yielded value resumes after one frame here. Unity waits for a
                        // yielded AsyncOperation to finish before it resumes.
                        co.m_Wait = WaitKind.Frame;
                        return;
                }
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
        }

        internal static void RunCoroutines(WaitKind kind)
        {
            foreach (MonoBehaviour mb in s_Live.ToArray())
            {
                if (mb.m_Coroutines.Count == 0 || mb.m_Destroyed) continue;
                foreach (Coroutine co in mb.m_Coroutines.ToArray())
                {
                    // A wait that began this frame ends in a later frame; only the end of the frame comes in the same one.
                    if (co.m_Done || (kind != WaitKind.EndOfFrame && co.m_WaitFrame >= Time.frameCount)) continue;
                    bool ready;
                    switch (co.m_Wait)
                    {
                        case WaitKind k when k == WaitKind.Seconds:
                            ready = kind == WaitKind.Frame && Time.time >= co.m_WaitUntil;
                            break;
                        case WaitKind k:
                            ready = k == kind;
                            break;
                        case Coroutine other:
                            ready = kind == WaitKind.Frame && other.m_Done;
                            break;
                        case CustomYieldInstruction custom:
                            ready = kind == WaitKind.Frame && !custom.keepWaiting;
                            break;
                        default:
                            ready = kind == WaitKind.Frame;
                            break;
                    }
                    if (ready) StepCoroutine(co, false);
                }
            }
        }

        // Invoke -------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = mb, method = method, due = Time.time + Math.Max(0f, time), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return s_Invokes.Any(e => e.target == (object)mb && (method == null || e.method == method));
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.OrderBy(i => i.due).ToArray())
            {
                if (e.due > Time.time || !s_Invokes.Contains(e)) continue;
                if (e.target.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.repeat > 0f) e.due += e.repeat;
                else s_Invokes.Remove(e);
                Call(e.target, e.method);
            }
        }

        // Destroy ------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                s_TimedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
                return;
            }
            if (obj is GameObject go) go.m_PendingDestroy = true;
            if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static void RunTimedDestroys()
        {
            foreach (var e in s_TimedDestroys.ToArray())
            {
                if (e.Key > Time.time) continue;
                s_TimedDestroys.Remove(e);
                ScheduleDestroy(e.Value, 0f);
            }
        }

        internal static void RunDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                if (!obj.m_Destroyed) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                DeactivateTree(go);
                Transform[] all = go.transform.SelfAndDescendants().ToArray();
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken) Message(mb, "OnDestroy");
                    }
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                else SceneManagement.SceneManager.RemoveRoot(go);
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.m_Components) Forget(c);
                    t.gameObject.m_Destroyed = true;
                }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    foreach (Coroutine co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
                    if (mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        Message(mb, "OnDisable");
                    }
                    if (mb.m_Awoken) Message(mb, "OnDestroy");
                }
                comp.gameObject?.m_Components.Remove(comp);
                Forget(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                if (s_LiveSet.Remove(mb)) s_Live.Remove(mb);
                s_Invokes.RemoveAll(e => e.target == (object)mb);
                foreach (Coroutine co in mb.m_Coroutines.ToArray()) StopCoroutine(co);
            }
        }
    }
}
