// Stands in for the engine's serialization: which fields are serialized (public or [SerializeField], of a
// serializable type), JsonUtility (ToJson, FromJson, FromJsonOverwrite) and the field copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream)) Serial.Write(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Builds any type, including component and ScriptableObject types, by creating an instance
        /// directly without a GameObject; the engine's JsonUtility.FromJson rejects types derived
        /// from Object.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            var obj = (T)Serial.New(typeof(T));
            FromJsonOverwrite(json, obj);
            return obj;
        }

        internal static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json, Serial.Options);
            Serial.Overwrite(objectToOverwrite, doc.RootElement, null);
        }
    }

    // A hook for values that are not plain data (views: object references and listeners); null when not handled.
    internal delegate bool ValueReader(JsonElement json, Type type, object existing, out object value);

    internal static class Serial
    {
        internal static readonly JsonDocumentOptions Options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsObject(Type t) => typeof(Object).IsAssignableFrom(t);

        internal static Type ElementType(Type t) => t.IsArray ? t.GetElementType()
            : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        // A [Serializable] class of the game or the engine, kept by value.
        internal static bool IsByValue(Type t) => !t.IsValueType && !t.IsAbstract && !IsObject(t) && ElementType(t) == null
            && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || IsObject(t)) return true;
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && IsSerializable(e);
            if (t.IsValueType) return t.IsDefined(typeof(SerializableAttribute), false);
            return IsByValue(t);
        }

        // Serialized fields, base class first.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static object New(Type t) => Activator.CreateInstance(t, true);

        // Arrays and lists left null become empty; [Serializable] class fields get a new instance.
        internal static void InitDefaults(object obj)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                var t = f.FieldType;
                if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (ElementType(t) != null || IsByValue(t))
                {
                    var v = New(t);
                    if (IsByValue(t)) InitDefaults(v);
                    f.SetValue(obj, v);
                }
            }
        }

        internal static void Overwrite(object obj, JsonElement json, ValueReader reader)
        {
            foreach (var f in Fields(obj.GetType()))
                if (json.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj), reader));
            InitDefaults(obj);
        }

        internal static object Read(JsonElement json, Type t, object existing, ValueReader reader)
        {
            if (reader != null && reader(json, t, existing, out var custom)) return custom;
            if (t == typeof(string)) return json.GetString();
            if (t == typeof(bool)) return json.GetBoolean();
            if (t.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(t, json.GetString(), true) : Enum.ToObject(t, json.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(json.GetRawText(), t, CultureInfo.InvariantCulture);
            // Also accepts a colour written as an HTML string such as "#FF0000"; a string that
            // fails to parse keeps the existing value. The engine's JsonUtility reads a Color only
            // from an object with r, g, b and a.
            if (t == typeof(Color) && json.ValueKind == JsonValueKind.String)
                return ColorUtility.TryParseHtmlString(json.GetString(), out var c) ? c : existing;
            var e = ElementType(t);
            if (e != null)
            {
                var items = json.EnumerateArray().Select(x => Read(x, e, e.IsValueType ? Activator.CreateInstance(e) : null, reader)).ToList();
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)New(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (IsObject(t)) return existing;
            object target = existing ?? New(t);
            // A JSON array fills the fields one after another in the order Fields returns them,
            // and extra items are ignored; the engine's JsonUtility reads such types only from
            // JSON objects.
            if (json.ValueKind == JsonValueKind.Array)
            {
                var fields = Fields(t);
                int i = 0;
                foreach (var x in json.EnumerateArray()) if (i < fields.Length) { var f = fields[i++]; f.SetValue(target, Read(x, f.FieldType, f.GetValue(target), reader)); }
                return target;
            }
            Overwrite(target, json, reader);
            return target;
        }

        internal static void Write(Utf8JsonWriter w, object value, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (t.IsPrimitive) w.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
            else
            {
                w.WriteStartObject();
                foreach (var f in Fields(t))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(value), f.FieldType);
                }
                w.WriteEndObject();
            }
        }

        // Copies serialized fields as Instantiate does: references to objects of the original tree
        // point into the clone, [Serializable] classes and collections are copied.
        internal static void Copy(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Clone(f.GetValue(from), f.FieldType, map));
        }

        static object Clone(object v, Type t, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var e = ElementType(t);
            if (e != null)
            {
                var src = (IList)v;
                IList dst = t.IsArray ? Array.CreateInstance(e, src.Count) : (IList)New(t);
                for (int i = 0; i < src.Count; i++)
                    if (t.IsArray) dst[i] = Clone(src[i], e, map); else dst.Add(Clone(src[i], e, map));
                return dst;
            }
            if (!IsByValue(v.GetType())) return v;
            var copy = New(v.GetType());
            Copy(v, copy, map);
            return copy;
        }
    }
}
