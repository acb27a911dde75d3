// Stand-in for the Unity engine: the frame loop, life cycle, Time, Input, Debug, Application, Handheld and Screen. No rendering; written from the project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> pending = new List<Object>();
        static readonly List<MonoBehaviour> held = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int hold;

        public static IReadOnlyList<GameObject> Objects => objects;

        // One frame in Unity's order: Start, physics, Update, Invoke and coroutines, LateUpdate, destroys.
        public static void Frame(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb))
                {
                    Call(mb, "Update");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                RunTimers(mb);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb))
                {
                    Call(mb, "LateUpdate");
                }
            }
            while (pending.Count > 0)
            {
                Object[] list = pending.ToArray();
                pending.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
            Input.EndFrame();
        }

        // Destroys everything at once (no callbacks) and clears prefabs, time, input and prefs.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            pending.Clear();
            held.Clear();
            hold = 0;
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.FilePath = null;
            Application.quitRequested = false;
            Handheld.vibrateCount = 0;
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.isActiveAndEnabled;

        static void RunTimers(MonoBehaviour mb)
        {
            if (mb.destroyed)
            {
                return;
            }
            List<MonoBehaviour.Invocation> due = mb.invokes.FindAll(i => i.time <= Time.time);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (MonoBehaviour.Invocation i in due)
            {
                if (mb.invokes.Remove(i) && !Call(mb, i.name))
                {
                    Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + i.name + " couldn't be called.");
                }
            }
            foreach (Coroutine co in mb.routines.ToArray())
            {
                if (!co.done && co.frame < Time.frameCount && (co.waitFor != null ? co.waitFor.done : co.wake <= Time.time))
                {
                    Step(mb, co);
                }
            }
        }

        internal static void Step(MonoBehaviour mb, Coroutine co)
        {
            co.frame = Time.frameCount;
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator e = co.stack.Peek();
                bool more;
                try
                {
                    more = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (e.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wake = e.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                co.waitFor = e.Current as Coroutine;
                return;
            }
            co.done = true;
            mb.routines.Remove(co);
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (hold > 0)
            {
                held.Add(mb);
            }
            else
            {
                Sync(mb);
            }
        }

        // Brings a script's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Sync(MonoBehaviour mb)
        {
            if (hold > 0 || mb.destroyed)
            {
                return;
            }
            if (!mb.gameObject.activeInHierarchy)
            {
                mb.StopAllCoroutines();
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (mb.enabled && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Sync(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                SyncTree(child.gameObject);
            }
        }

        // Calls a method by name (any access level, most-derived first); a thrown error is logged.
        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            int argc = arg == null ? 0 : 1;
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name, argc), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        c => c.Name == name && c.GetParameters().Length == argc && !c.ContainsGenericParameters);
                }
                methods[(type, name, argc)] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(mb, argc == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException ?? e);
            }
            return true;
        }

        internal static void Destroy(Object obj)
        {
            // In this stub, destroying a Transform or a prefab loaded from Resources is ignored
            // without a message; Unity refuses both as well but logs an error.
            if (obj && !obj.pendingDestroy && !(obj is GameObject go && go.prefabBuild != null) && !(obj is Transform))
            {
                obj.pendingDestroy = true;
                pending.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && !mb.destroyed)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
            }
            if (!(c is Transform))
            {
                c.destroyed = true;
            }
        }

        // Builds a prefab with Awake held back, names it, then wakes the whole hierarchy in order.
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject prefab = original as GameObject;
            if (prefab == null || prefab.prefabBuild == null)
            {
                // This stub clones only prefabs from Resources.Load and throws
                // NotSupportedException for anything else, whereas Unity's Instantiate also copies
                // scene objects and components.
                throw new NotSupportedException("Instantiate needs a prefab from Resources.Load, not " + original);
            }
            GameObject go;
            hold++;
            try
            {
                go = prefab.prefabBuild();
                go.name = prefab.name + "(Clone)";
                if (parent != null)
                {
                    go.transform.SetParent(parent, false);
                }
            }
            finally
            {
                hold--;
            }
            if (hold == 0)
            {
                MonoBehaviour[] list = held.ToArray();
                held.Clear();
                SyncTree(go);
                foreach (MonoBehaviour mb in list)
                {
                    Sync(mb);
                }
            }
            return go;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // In this stub it grows by the dt given to Frame, whereas Unity's realtimeSinceStartup
            // follows the real clock.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    // Fed by the host: axes hold until changed; a pressed key is down and up during the next frame.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => queued.Add(key);

        internal static void BeginFrame()
        {
            keys.UnionWith(queued);
            queued.Clear();
        }

        internal static void EndFrame() => keys.Clear();

        internal static void Reset()
        {
            axes.Clear();
            queued.Clear();
            keys.Clear();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// This stub writes both to standard error, with an "Error: " prefix for errors, instead of
        /// to Unity's console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static bool quitRequested;

        /// <summary>
        /// Only records the request in this stub; Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Handheld
    {
        public static int vibrateCount;

        /// <summary>
        /// Only counts calls in this stub; Unity's Vibrate makes the device vibrate.
        /// </summary>
        public static void Vibrate() => vibrateCount++;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable in this stub, starting at 720 by 1280; Unity's width and height are read-only
        /// and report the real screen.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }
}
