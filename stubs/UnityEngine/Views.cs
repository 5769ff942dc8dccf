// Stands in for the engine's Resources folder, its scenes and prefabs, and Instantiate.
//
// VIEW FORMAT. A scene or prefab is one JSON file, Resources/<path>.json (scenes: Scenes/<Name>.json;
// comments and trailing commas allowed), holding one object:
//   { "name": "Panel",               // default: the file name for the top object, else "GameObject"
//     "active": false,               // default true
//     "prefab": "Prefabs/CoinCanvas", // optional: start as a copy of that prefab (name kept unless given)
//     "components": { "TypeName": { "field": value, ... }, ... },
//     "children": [ object, ... ] }
// TypeName is a class name (game or engine, e.g. "SettingsDialog", "Image", "Button").
// "RectTransform" or "Transform" sets the object's own transform.
// Keys inside a component are its serialized fields (public or [SerializeField], base classes
// included) or else its public settable properties (e.g. Text "text", Image "sprite" and "color",
// Button/Slider "interactable", Slider "value", CanvasGroup "alpha",
// RectTransform "sizeDelta" and "anchoredPosition"). Values by the field's type:
//   number, bool, string: as JSON; enum: its name or number;
//   Vector2/Vector3: [x, y(, z)] or {"x":..}; Color: "#RRGGBB" or "#RRGGBBAA";
//   GameObject or Component: "/Top/Child/Grandchild" names an object of this file from its top
//     level (the prefab's root, or a scene's root object), the component of the field's type on it
//     (added when missing); any other string is a resource path: a prefab (Prefabs/LetterBox);
//   Sprite, AudioClip, RuntimeAnimatorController: a name or resource path: a placeholder named
//     after its last part (e.g. "letter_A");
//   array or List: [ value, ... ]; a [Serializable] class: { "field": value, ... };
//   Button "onClick", Slider "onValueChanged" (any UnityEvent field): a list of listeners, each
//     "Type.Method" or { "target": "/Top/Child", "method": "Type.Method" }: calls that public
//     method, without arguments, of the Type component on the target (the file's top object
//     when no target is given).
// Left unset: a serialized field of a GameObject or (non-abstract) Component type gets a child named
// after the field (the existing child of that name, else a new one) with that component, filled the
// same way; a [Serializable] class field gets a new instance; arrays and lists are empty.
//
// Resources.Load: TextAsset: <path>.* ; ScriptableObject: <path>.json through JsonUtility; GameObject
// or Component: the prefab view <path>.json as an inactive template (Load<Component> gives that
// component of its root); Sprite, AudioClip, RuntimeAnimatorController: a placeholder named after the
// path; a missing file: null. Loads are cached until HeadlessPlayer.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = systemTypeInstance.FullName + "|" + path;
            if (Views.cache.TryGetValue(key, out var cached)) return cached;
            Object result = null;
            var t = systemTypeInstance;
            string file = Path.Combine(Views.Root, path);
            string lastPart = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(TextAsset).IsAssignableFrom(t))
            {
                var dir = Path.GetDirectoryName(file);
                var found = Directory.Exists(dir) ? Directory.GetFiles(dir, lastPart + ".*").FirstOrDefault() : null;
                if (found != null) result = new TextAsset { name = lastPart, content = File.ReadAllText(found) };
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (File.Exists(file + ".json"))
                {
                    result = (Object)Serial.New(t);
                    result.name = lastPart;
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file + ".json"), result);
                }
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var root = Views.Template(path);
                result = t == typeof(GameObject) ? root : root?.GetComponent(t);
            }
            else
            {
                result = (Object)Serial.New(t);
                result.name = lastPart;
            }
            return Views.cache[key] = result;
        }
    }

    internal static class Views
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal static bool building;

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void Reset() { cache.Clear(); templates.Clear(); }

        // ---- types ----

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var type)) return type;
            for (int pass = 0; pass < 2 && type == null; pass++)
            {
                if (pass == 1)
                    foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                        try { Assembly.LoadFrom(dll); } catch (Exception) { }
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    type = asm.GetTypes().Where(x => typeof(Object).IsAssignableFrom(x)).OrderBy(x => x.FullName == name ? 0 : 1).FirstOrDefault(x => x.FullName == name || x.Name == name);
                    if (type != null) break;
                }
            }
            return types[name] = type;
        }

        // ---- building ----

        class Build
        {
            public string view;
            public GameObject top;
            public readonly List<(Component comp, JsonElement json, bool fill)> pending = new List<(Component, JsonElement, bool)>();
        }

        static JsonDocument Read(string path)
        {
            string file = Path.Combine(Root, path + ".json");
            return File.Exists(file) ? JsonDocument.Parse(File.ReadAllText(file), Serial.Options) : null;
        }

        internal static GameObject Template(string path)
        {
            if (templates.TryGetValue(path, out var t)) return t;
            using var doc = Read(path);
            return templates[path] = doc == null ? null : BuildView(doc.RootElement, path);
        }

        internal static void BuildScene(string name)
        {
            using var doc = Read("Scenes/" + name);
            if (doc == null) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no view Scenes/" + name); return; }
            var top = BuildView(doc.RootElement, "Scenes/" + name);
            Stage(top);
            top.scene = Engine.scene;
            if (top.activeInHierarchy) Engine.Activate(top);
        }

        static void Stage(GameObject go)
        {
            void Clear(GameObject g) { g.offstage = false; foreach (var child in g.transform.children) Clear(child.gameObject); }
            Clear(go);
            Engine.AddRoot(go);
        }

        static GameObject BuildView(JsonElement json, string path)
        {
            var b = new Build { view = path };
            bool outer = building;
            building = true;
            try
            {
                b.top = Create(json, null, b, path.Substring(path.LastIndexOf('/') + 1));
                for (int i = 0; i < b.pending.Count; i++) if (b.pending[i].fill) AutoFill(b, b.pending[i].comp, b.pending[i].json);
                foreach (var (comp, fields, _) in b.pending.ToArray())
                    if (fields.ValueKind == JsonValueKind.Object) Apply(b, comp, fields);
            }
            finally { building = outer; }
            return b.top;
        }

        static string Str(JsonElement o, string key) => o.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        static GameObject Create(JsonElement spec, Transform parent, Build b, string defaultName)
        {
            GameObject go;
            string prefab = Str(spec, "prefab");
            var template = prefab == null ? null : Template(prefab);
            if (prefab != null && template == null) Debug.LogError(b.view + ": no prefab " + prefab);
            if (template != null)
            {
                go = CloneTree(template, new Dictionary<Object, Object>());
                if (Str(spec, "name") is string n) go.name = n;
            }
            else go = new GameObject(Str(spec, "name") ?? defaultName, true);
            if (parent != null) go.transform.SetParent(parent, false);
            if (spec.TryGetProperty("active", out var active)) go.active = active.GetBoolean();
            if (spec.TryGetProperty("components", out var comps))
                foreach (var p in comps.EnumerateObject())
                {
                    var type = FindType(p.Name);
                    if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError(b.view + ": no component type " + p.Name); continue; }
                    var comp = typeof(Transform).IsAssignableFrom(type) ? go.GetComponent(type) : null;
                    bool added = comp == null;
                    if (added) comp = go.AddComponent(type);
                    b.pending.Add((comp, p.Value, added));
                }
            if (spec.TryGetProperty("children", out var children))
                foreach (var c in children.EnumerateArray()) Create(c, go.transform, b, "GameObject");
            return go;
        }

        // A GameObject or Component field that the view leaves unset gets a child named after it.
        static void AutoFill(Build b, Component comp, JsonElement json)
        {
            foreach (var f in Serial.Fields(comp.GetType()))
            {
                var t = f.FieldType;
                bool isGo = t == typeof(GameObject);
                if (!isGo && (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract)) continue;
                if ((json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out _)) || f.GetValue(comp) is Object existing && existing) continue;
                var childT = comp.transform.Find(f.Name);
                var child = childT != null ? childT.gameObject : new GameObject(f.Name, true);
                if (childT == null) child.transform.SetParent(comp.transform, false);
                if (isGo) { f.SetValue(comp, child); continue; }
                var c = child.GetComponent(t);
                if (c == null)
                {
                    c = child.AddComponent(t);
                    b.pending.Add((c, default, true));
                }
                f.SetValue(comp, c);
            }
        }

        static void Apply(Build b, Component comp, JsonElement fields)
        {
            var type = comp.GetType();
            var serialized = Serial.Fields(type);
            ValueReader reader = (JsonElement json, Type t, object existing, out object value) => ReadValue(b, json, t, existing, out value);
            foreach (var p in fields.EnumerateObject())
            {
                var f = serialized.FirstOrDefault(x => x.Name == p.Name);
                if (f != null) { f.SetValue(comp, Serial.Read(p.Value, f.FieldType, f.GetValue(comp), reader)); continue; }
                var prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                var old = prop?.GetValue(comp);
                var value = prop == null ? null : Serial.Read(p.Value, prop.PropertyType, old, reader);
                if (prop != null && prop.CanWrite) prop.SetValue(comp, value);
                else if (prop == null || !ReferenceEquals(value, old)) Debug.LogError(b.view + ": " + type.Name + " has no field " + p.Name);
            }
        }

        static GameObject Resolve(Build b, string path)
        {
            var parts = path.Substring(1).Split('/');
            var found = b.top.name != parts[0] ? null : parts.Length == 1 ? b.top.transform : b.top.transform.Find(string.Join("/", parts.Skip(1)));
            if (found == null) Debug.LogError(b.view + ": no object " + path);
            return found?.gameObject;
        }

        static bool ReadValue(Build b, JsonElement json, Type t, object existing, out object value)
        {
            value = null;
            if (t == typeof(UnityEvent))
            {
                var ev = (UnityEvent)(existing ?? Serial.New(t));
                ev.calls.Clear();
                foreach (var l in json.EnumerateArray()) ev.calls.Add(Listener(b, l));
                value = ev;
                return true;
            }
            if (!Serial.IsObject(t)) return false;
            string s = json.GetString();
            if (!s.StartsWith("/"))
            {
                value = Resources.Load(s, t);
                if (value == null) Debug.LogError(b.view + ": no resource " + s + " for " + t.Name);
                return true;
            }
            var go = Resolve(b, s);
            if (go == null || t == typeof(GameObject)) { value = go; return true; }
            value = go.GetComponent(t) ?? go.AddComponent(t);
            return true;
        }

        static PersistentCall Listener(Build b, JsonElement l)
        {
            string method = l.ValueKind == JsonValueKind.String ? l.GetString() : Str(l, "method");
            string target = l.ValueKind == JsonValueKind.Object ? Str(l, "target") : null;
            var go = target != null ? Resolve(b, target) : b.top;
            int dot = method.LastIndexOf('.');
            var call = new PersistentCall { method = method.Substring(dot + 1) };
            if (FindType(method.Substring(0, dot)) is Type type && go != null) call.target = go.GetComponent(type);
            if (!call.target) Debug.LogError(b.view + ": no target for " + method);
            return call;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(go, map);
            root.name = go.name + "(Clone)";
            Stage(root);
            if (root.activeInHierarchy) Engine.Activate(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map)
        {
            var clones = new List<(Component from, Component to)>();
            GameObject Walk(GameObject src, Transform parent)
            {
                var dst = new GameObject(src.name, true) { active = src.active };
                if (parent != null) dst.transform.SetParent(parent, false);
                map[src] = dst;
                foreach (var c in src.components)
                {
                    Component to = c is Transform ? dst.transform : (Component)Serial.New(c.GetType());
                    if (!(c is Transform))
                    {
                        to.gameObject = dst;
                        dst.components.Add(to);
                        if (to is MonoBehaviour mb) Engine.behaviours.Add(mb);
                    }
                    map[c] = to;
                    clones.Add((c, to));
                }
                foreach (var child in src.transform.children) Walk(child.gameObject, dst.transform);
                return dst;
            }
            var root = Walk(go, null);
            foreach (var (from, to) in clones) Serial.Copy(from, to, map);
            return root;
        }
    }
}
