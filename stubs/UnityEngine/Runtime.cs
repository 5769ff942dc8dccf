// Stands in for the engine's runtime: the frame loop on one simulated clock (Time), the messages
// (Awake, OnEnable, Start, FixedUpdate, Update, OnDestroy, OnApplicationQuit),
// Destroy, coroutines and their yield instructions, InvokeRepeating, Input and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame in this stub advances the clock by exactly this step. Unity measures
        /// deltaTime from the real time each frame took, so there it varies from frame to frame.
        /// </summary>
        internal const float Step = 1f / 60f;
        static float scale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static float time;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; scale = 1f; }
    }

    public enum KeyCode { Escape }

    // Fed by the headless player for one frame at a time.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only the left button (0) ever reports a press in this stub, since the headless player
        /// taps with it alone. Unity also tracks the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        internal static void Clear() { keysDown.Clear(); mouseDown = mouseUp = false; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    internal sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Setting this to false does not hold back the load in this stub: the scene still switches
        /// at the next frame. In Unity, the loaded scene waits to activate until this is true
        /// again.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            // The scene is switched at the start of the next frame.
            public static AsyncOperation LoadSceneAsync(string sceneName)
            {
                Engine.sceneLoads.Enqueue(sceneName);
                return new AsyncOperation();
            }
        }
    }

    internal static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        internal static readonly Queue<string> sceneLoads = new Queue<string>();
        internal static int frame, scene;
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal static void AddRoot(GameObject go) => roots.Add(go);

        // Clears the world without calling the objects; prefs on disk stay.
        internal static void Reset()
        {
            foreach (var root in roots.ToArray()) MarkDestroyed(root);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); sceneLoads.Clear();
            frame = scene = 0;
            Time.Reset(); Input.Clear(); Random.Reset();
        }

        // ---- messages ----

        // The methods of that name declared by the most derived class that has one, private ones included.
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            found = new MethodInfo[0];
            for (var t = type; t != null && found.Length == 0 && t != typeof(MonoBehaviour); t = t.BaseType)
                found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static bool Has(MonoBehaviour mb, string name) => Methods(mb.GetType(), name).Length > 0;

        // Calls a message by name, as the engine does: an exception is printed and the caller goes on.
        internal static void Message(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var m = Array.Find(Methods(mb.GetType(), name), x => x.GetParameters().Length == (hasArg ? 1 : 0));
            if (m != null) Guard(() => m.Invoke(mb, hasArg ? new[] { arg } : null));
        }

        internal static bool Guard(Action action)
        {
            try { action(); return true; }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string at = System.Text.RegularExpressions.Regex.Replace((e.StackTrace ?? "").Split('\n')[0].Trim(), @" in .*[/\\]([^/\\]+):line (\d+)", " ($1:$2)");
                Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
                return false;
            }
        }

        // ---- life cycle ----

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (c is MonoBehaviour b && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!c.destroyed) Awaken(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) mb.onEnableCalled = false;
            coroutines.RemoveAll(co => co.owner.go == go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Message(mb, "OnEnable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) pendingDestroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                CallOnDestroy(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
                c.gameObject.components.Remove(c);
                MarkComponent(c);
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
            foreach (var child in go.transform.children.ToArray()) CallOnDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) MarkComponent(c);
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void MarkComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                coroutines.RemoveAll(co => ReferenceEquals(co.owner, mb));
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
            c.destroyed = true;
        }

        // ---- coroutines ----

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("No coroutine runs on " + owner.name + ": the object is not active.");
                return;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Resume(co);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case WaitUntil u: return u.predicate();
                default: return frame > co.frame;
            }
        }

        static void Resume(Coroutine co)
        {
            bool moved = false;
            if (!Guard(() => moved = co.routine.MoveNext()) || !moved) { coroutines.Remove(co); return; }
            co.wait = co.routine.Current;
            co.frame = frame;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        // ---- the frame ----

        internal static void LoadScene(string name)
        {
            foreach (var root in roots.ToArray())
                if (!root.dontDestroy) DestroyNow(root);
            scene++;
            Views.BuildScene(name);
        }

        internal static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = Time.Step;
            Time.deltaTime = Time.Step * Time.timeScale;
            Time.time += Time.deltaTime;
            // Grows by the fixed step per frame and stands still between commands in this stub.
            // Unity reads it from the real clock, so it advances even while no frame runs.
            Time.realtimeSinceStartup += Time.Step;

            while (sceneLoads.Count > 0) LoadScene(sceneLoads.Dequeue());

            RunStarts();
            // FixedUpdate runs exactly once per frame here, before Update, with the same step as
            // deltaTime. Unity runs it on its own fixed timestep, which can mean zero, one or
            // several calls in a frame.
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.go.activeInHierarchy && !mb.destroyed && Has(mb, "FixedUpdate")) Message(mb, "FixedUpdate");
            RunStarts();
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.go.activeInHierarchy && !mb.destroyed && Has(mb, "Update")) Message(mb, "Update");

            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.due || !invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (!inv.owner.destroyed) Message(inv.owner, inv.method);
            }
            foreach (var co in coroutines.ToArray())
                if (coroutines.Contains(co) && !co.owner.destroyed && Ready(co)) Resume(co);

            foreach (var d in pendingDestroys.ToArray())
                if (Time.time >= d.due) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
        }

        // Start runs once, before a behaviour's first Update, when it is active.
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.awoken || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    Message(mb, "Start");
                }
            }
        }

        internal static void Quit()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken) Message(mb, "OnApplicationQuit");
        }
    }
}
