// Stands in for the device's screen and touch: the headless player runs the frames and takes commands
// (screen, tap, slide, back, wait, quit), one a line. Between commands no time passes; a command that
// acts runs the frame in which it acts.
//
// `screen` prints each root object (the loaded scene's first, then the others in the order they were
// made, later ones on top) with the active objects under it, indented by depth. An object shows its
// name (after its parent's name when the parent is not shown), then what it holds: "text" of a Text, <sprite> of an
// Image and its colour when not white, [n] for a Button, Slider or pointer handler ([n off] when not
// interactable), a slider's value, "alpha a" of a CanvasGroup below 1, "playing <clip>" of an
// AudioSource, "anim state" of an Animator. Objects with nothing to show are left out, their children kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class HeadlessPlayer
    {
        public static TextWriter Output = Console.Out;
        internal static bool quitRequested;

        // Destroys every object (DontDestroyOnLoad too) and clears queued work; prefs on disk stay.
        public static void Reset()
        {
            Engine.Reset();
            Views.Reset();
            PlayerPrefs.Reset();
            quitRequested = false;
        }

        // Builds Scenes/<name> and runs a first frame (and the next ones while a scene load is queued).
        public static void Start(string sceneName)
        {
            Engine.LoadScene(sceneName);
            Frame();
        }

        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null && Execute(line)) { }
            Engine.Quit();
        }

        // One command; false when the player ends (quit, or the game quit).
        public static bool Execute(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            float number = 0;
            bool hasNumber = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            switch (words[0])
            {
                case "screen": PrintScreen(); return true;
                case "quit": return false;
                case "back":
                    Input.keysDown.Add(KeyCode.Escape);
                    Frame();
                    break;
                case "wait" when hasNumber:
                    for (int i = Math.Max(1, (int)Math.Ceiling(number / Time.Step - 1e-3)); i > 0 && !quitRequested; i--) Engine.Frame();
                    break;
                case "tap" when words.Length > 1:
                case "slide" when words.Length > 2 && hasNumber:
                    var target = Find(words[1]);
                    if (target == null) { Output.WriteLine("no control " + words[1]); return true; }
                    Tap(target, words[0] == "slide", number);
                    break;
                default:
                    Output.WriteLine("commands: screen | tap N | tap NAME | slide N VALUE | back | wait SECONDS | quit");
                    return true;
            }
            return !quitRequested;
        }

        // The frame in which a command acts, then the next ones while a scene load it asked for is queued.
        static void Frame()
        {
            Engine.Frame();
            Input.Clear();
            for (int i = 0; i < 10 && Engine.sceneLoads.Count > 0; i++) Engine.Frame();
        }

        static void Tap(GameObject go, bool slide, float value)
        {
            var slider = go.GetComponent<Slider>();
            if (slide && slider == null) { Output.WriteLine("no slider " + go.name); return; }
            Input.mouseDown = Input.mouseUp = true;
            Input.mousePosition = go.transform.position;
            var data = new PointerEventData();
            if (slide) Engine.Guard(() => slider.value = value);
            else
                foreach (var h in go.GetComponents<IPointerDownHandler>()) Engine.Guard(() => h.OnPointerDown(data));
            foreach (var h in go.GetComponents<IPointerUpHandler>()) Engine.Guard(() => h.OnPointerUp(data));
            var button = go.GetComponent<Button>();
            if (!slide && button != null && go.activeInHierarchy && button.interactable) Engine.Guard(() => button.onClick.Invoke());
            Frame();
        }

        // ---- what is on screen ----

        static IEnumerable<GameObject> Roots() =>
            Engine.roots.Where(r => r.scene == Engine.scene).Concat(Engine.roots.Where(r => r.scene != Engine.scene)).ToList();

        static bool IsControl(GameObject go) =>
            go.GetComponent<Button>() != null || go.GetComponent<Slider>() != null
            || go.GetComponent<IPointerDownHandler>() != null || go.GetComponent<IPointerUpHandler>() != null;

        static List<GameObject> Controls()
        {
            var list = new List<GameObject>();
            void Walk(GameObject go)
            {
                if (!go.activeInHierarchy) return;
                if (IsControl(go)) list.Add(go);
                foreach (var child in go.transform.children) Walk(child.gameObject);
            }
            foreach (var root in Roots()) Walk(root);
            return list;
        }

        static GameObject Find(string key)
        {
            var controls = Controls();
            if (int.TryParse(key, out int n)) return n >= 1 && n <= controls.Count ? controls[n - 1] : null;
            return controls.FirstOrDefault(c => c.name == key);
        }

        static string Num(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        static string Shows(GameObject go, List<GameObject> controls)
        {
            var parts = new List<string>();
            foreach (var c in go.components)
            {
                switch (c)
                {
                    case Text t when t.text.Length > 0: parts.Add("\"" + t.text.Replace("\n", "\\n") + "\""); break;
                    case Image i:
                        if (i.sprite) parts.Add("<" + i.sprite.name + ">");
                        if (i.color != Color.white) parts.Add(i.color.ToString());
                        break;
                    case Slider s: parts.Add("slider " + Num(s.value)); break;
                    case CanvasGroup g when g.alpha < 1: parts.Add("alpha " + Num(g.alpha)); break;
                    case AudioSource a when a.isPlaying: parts.Add("playing <" + (a.clip ? a.clip.name : "") + ">"); break;
                    case Animator a when a.state != null: parts.Add("anim " + a.state); break;
                }
            }
            int n = controls.IndexOf(go);
            if (n >= 0)
            {
                var sel = go.GetComponent<Selectable>();
                parts.Insert(0, "[" + (n + 1) + (sel != null && !sel.interactable ? " off]" : "]"));
            }
            return string.Join(" ", parts);
        }

        static void PrintScreen()
        {
            var controls = Controls();
            var lines = new List<string>();
            // Returns whether anything under go was shown.
            bool Walk(GameObject go, string path, int depth, bool isRoot)
            {
                if (!go.activeInHierarchy) return false;
                string shows = Shows(go, controls);
                int at = lines.Count;
                bool shown = shows.Length > 0 || isRoot;
                string shortPath = string.Join("/", path.Split('/').TakeLast(2));
                if (shown) lines.Add(new string(' ', depth * 2) + shortPath + (shows.Length > 0 ? " " + shows : ""));
                bool any = shows.Length > 0;
                foreach (var child in go.transform.children)
                    any |= shown ? Walk(child.gameObject, child.name, depth + 1, false) : Walk(child.gameObject, path + "/" + child.name, depth, false);
                if (isRoot && !any) lines.RemoveRange(at, lines.Count - at);
                return any;
            }
            foreach (var root in Roots()) Walk(root, root.name, 0, true);
            foreach (var l in lines) Output.WriteLine(l);
        }
    }
}
