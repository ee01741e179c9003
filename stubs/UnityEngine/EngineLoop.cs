// Stand-in for Unity's player loop (no Unity counterpart as an API): the host steps frames; also Time and message dispatch by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Frame order: Start (new components), Update, coroutines, Frame (other stand-ins), LateUpdate,
    // destroys that are due, scene load asked for during the frame. Script exceptions are logged and kept in Errors, as Unity logs them.
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        internal static event Action Frame;
        internal static event Action ResetAll;
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static double now;

        public static void Step()
        {
            Time.frameCount++;
            now += FrameTime;
            while (pendingStart.Count > 0)
            {
                Component[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Component c in batch)
                    if (!c.started && c.enabledState && !c.destroyed) { c.started = true; Messages.Send(c, "Start"); }
            }
            Tick("Update");
            Coroutine.StepAll();
            if (Frame != null)
                foreach (Action a in Frame.GetInvocationList())
                    try { a(); } catch (Exception e) { Report(e); }
            Tick("LateUpdate");
            for (bool any = true; any; )
            {
                any = false;
                foreach (var entry in destroyQueue.ToArray())
                    if (entry.at <= now + 1e-6) { destroyQueue.Remove(entry); entry.obj.DestroyNow(); any = true; }
            }
            SceneManager.LoadPending();
        }

        static void Tick(string message)
        {
            foreach (Component c in components.ToArray())
                if (c.started && c.enabledState && !c.destroyed) Messages.Send(c, message);
        }

        static int Frames(float seconds) => Math.Max(0, (int)Math.Ceiling(seconds / FrameTime - 1e-4));

        public static void Run(float seconds)
        {
            for (int i = Frames(seconds); i > 0; i--) Step();
        }

        // Steps until cond() holds (checked before each frame); false if maxSeconds ran out first.
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            for (int i = Frames(maxSeconds); ; i--)
            {
                if (cond()) return true;
                if (i <= 0) return false;
                Step();
            }
        }

        // Destroys every object (running OnDisable/OnDestroy), clears PlayerPrefs, registered assets, scene state and time.
        public static void Reset()
        {
            foreach (GameObject g in Roots(true)) g.DestroyNow();
            foreach (Object o in Object.all.ToArray()) o.destroyed = true;
            Object.all.Clear();
            components.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            Coroutine.running.Clear();
            now = 0;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            Resources.assets.Clear();
            SceneManager.ResetState();
            LayerMask.ResetNames();
            // Unity seeds Random differently on each start, but here every Reset seeds it with the
            // fixed value 0.
            Random.InitState(0);
            Application.openedURLs.Clear();
            Errors.Clear();
            ResetAll?.Invoke();
        }

        internal static List<GameObject> Roots(bool withAssets = false) =>
            Object.AllLive<GameObject>().FindAll(g => g.transform.parentT == null && (withAssets || !g.isAsset));

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, now + t));

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Here deltaTime is always one fixed frame of 1/30 s, and time advances by exactly that on
        /// each Step, while in Unity both follow the real time between frames scaled by timeScale.
        /// </summary>
        public static float deltaTime => EngineLoop.FrameTime;
        public static float time => (float)EngineLoop.now;
        public static int frameCount { get; internal set; }
    }

    // Finds message methods (Awake, Update, SendMessage targets...) by name on the most derived class that declares one, any access.
    internal static class Messages
    {
        sealed class NoArg { }
        sealed class NullArg { }
        static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static bool Send(Component c, string name) => Send(c, name, null, false);

        internal static bool Send(Component c, string name, object arg, bool hasArg)
        {
            Type argType = !hasArg ? typeof(NoArg) : arg == null ? typeof(NullArg) : arg.GetType();
            var key = (c.GetType(), name, argType);
            if (!cache.TryGetValue(key, out MethodInfo m)) cache[key] = m = Find(c.GetType(), name, hasArg, arg?.GetType());
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Here any message whose method returns IEnumerator is started as a coroutine,
                // Update and Awake included, while Unity allows this only for some messages, such
                // as Start, and reports an error for Update or Awake.
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { EngineLoop.Report(e.InnerException); }
            return true;
        }

        static MethodInfo Find(Type type, string name, bool hasArg, Type argType)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 0) none ??= m;
                    else if (hasArg && p.Length == 1 && (argType == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsAssignableFrom(argType))) one ??= m;
                }
                if (one != null) return one;
                if (none != null) return none;
            }
            return null;
        }
    }
}
