// Stands in for the engine's runtime: the frame loop on one simulated clock (Time), the messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit),
// Destroy, coroutines and their yield instructions, InvokeRepeating, Input and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;
        static float scale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static float time;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Reset() { deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; scale = 1f; }
    }

    public enum KeyCode { Escape = 27 }

    // Fed by the headless player for one frame at a time.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        internal static void Clear() { keysDown.Clear(); mouseDown = mouseUp = false; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool isDone;
        public bool allowSceneActivation { get; set; } = true;
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            // The scene is switched at the start of the next frame.
            public static AsyncOperation LoadSceneAsync(string sceneName)
            {
                var op = new AsyncOperation();
                Engine.sceneLoads.Enqueue((sceneName, op));
                return op;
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
        internal static readonly Queue<(string name, AsyncOperation op)> sceneLoads = new Queue<(string, AsyncOperation)>();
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
        internal static bool Message(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
        {
            var ms = Methods(mb.GetType(), name);
            var m = Array.Find(ms, x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? (hasArg ? null : Array.Find(ms, x => x.GetParameters()[0].HasDefaultValue));
            if (m == null) return false;
            object result = null;
            Guard(() => result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : m.GetParameters()[0].DefaultValue }));
            if (result is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e);
            return true;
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
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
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
                if (c is Behaviour b) Disable(b);
            coroutines.RemoveAll(co => co.owner.go == go);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.onEnableCalled) return;
            b.onEnableCalled = true;
            if (b is MonoBehaviour mb) Message(mb, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            if (b is MonoBehaviour mb) Message(mb, "OnDisable");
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
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour mb && mb.awoken) Message(mb, "OnDestroy");
                c.gameObject.components.Remove(c);
                MarkComponent(c);
            }
            else obj.destroyed = true;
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

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case null: return frame > co.frame;
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case WaitUntil u: return u.predicate();
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return frame > co.frame;
            }
        }

        static void Resume(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                var top = co.stack.Peek();
                bool moved = false;
                if (!Guard(() => moved = top.MoveNext())) break;
                if (co.done || !coroutines.Contains(co)) return;
                if (!moved) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.frame = frame;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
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
            Time.realtimeSinceStartup += Time.Step;

            while (sceneLoads.Count > 0)
            {
                var (name, op) = sceneLoads.Dequeue();
                LoadScene(name);
                op.isDone = true;
            }

            RunStarts();
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed && Has(mb, "FixedUpdate")) Message(mb, "FixedUpdate");
            RunStarts();
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed && Has(mb, "Update")) Message(mb, "Update");

            foreach (var inv in invokes.ToArray())
            {
                if (Time.time < inv.due || !invokes.Contains(inv)) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (!inv.owner.destroyed) Message(inv.owner, inv.method);
            }
            foreach (var co in coroutines.ToArray())
                if (coroutines.Contains(co) && !co.owner.destroyed && Ready(co)) Resume(co);

            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed && Has(mb, "LateUpdate")) Message(mb, "LateUpdate");

            foreach (var d in pendingDestroys.ToArray())
                if (Time.time >= d.due) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
        }

        // Start runs once, before a behaviour's first Update, when it is active and enabled.
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.awoken || !mb.isActiveAndEnabled) continue;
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
