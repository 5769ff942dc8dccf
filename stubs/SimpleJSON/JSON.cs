// Stands in for the JSON library the scripts use: JSON.Parse, and JSONNode, JSONArray
// and JSONObject with their readers; a missing key or a JSON null reads as null; ToString writes
// compact JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal readonly string text;  // a leaf's value: the string itself, or a number's or bool's literal
        internal readonly bool quoted;

        internal JSONNode(string text, bool quoted) { this.text = text; this.quoted = quoted; }

        public virtual JSONNode this[string key] { get { return null; } }

        public string Value { get { return text ?? ""; } }

        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }
        public bool AsBool
        {
            get { bool b; return bool.TryParse(Value, out b) ? b : AsDouble != 0; }
        }
        public JSONArray AsArray { get { return this as JSONArray; } }
        public JSONObject AsObject { get { return this as JSONObject; } }

        double AsDouble
        {
            get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; }
        }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
        public static implicit operator JSONNode(string s) { return s == null ? null : new JSONNode(s, true); }
        public static implicit operator JSONNode(int i) { return new JSONNode(i.ToString(CultureInfo.InvariantCulture), false); }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal virtual void Write(StringBuilder sb)
        {
            if (quoted) Quote(sb, text); else sb.Append(text);
        }

        internal static void Write(StringBuilder sb, JSONNode node)
        {
            if (node == null) sb.Append("null"); else node.Write(sb);
        }

        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> items = new List<JSONNode>();

        public JSONArray() : base(null, false) { }

        /// <summary>
        /// An index out of range gives a plain null here, where SimpleJSON gives a placeholder
        /// node, as it does for a missing key.
        /// </summary>
        public JSONNode this[int index] { get { return index >= 0 && index < items.Count ? items[index] : null; } }
        public int Count { get { return items.Count; } }

        public IEnumerator<JSONNode> GetEnumerator() { return items.GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                Write(sb, items[i]);
            }
            sb.Append(']');
        }
    }

    public class JSONObject : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> pairs = new List<KeyValuePair<string, JSONNode>>();

        public JSONObject() : base(null, false) { }

        public override JSONNode this[string key]
        {
            get
            {
                int i = pairs.FindIndex(p => p.Key == key);
                // A missing key gives a plain null here, so reading .Value or AsInt on the result
                // throws NullReferenceException; SimpleJSON instead gives a placeholder node whose
                // Value reads as an empty string and whose AsInt reads as 0.
                return i < 0 ? null : pairs[i].Value;
            }
        }

        // Adds the pair, or replaces the value of a key already there.
        public void Add(string key, JSONNode value)
        {
            int i = pairs.FindIndex(p => p.Key == key);
            KeyValuePair<string, JSONNode> pair = new KeyValuePair<string, JSONNode>(key, value);
            if (i < 0) pairs.Add(pair); else pairs[i] = pair;
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return pairs.GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < pairs.Count; i++)
            {
                if (i > 0) sb.Append(',');
                Quote(sb, pairs[i].Key);
                sb.Append(':');
                Write(sb, pairs[i].Value);
            }
            sb.Append('}');
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            JSONNode node = Read(aJSON, ref i);
            Skip(aJSON, ref i);
            if (i < aJSON.Length) throw Error(aJSON, i);
            return node;
        }

        static Exception Error(string s, int i)
        {
            return new FormatException(i < s.Length ? "JSON: unexpected '" + s[i] + "' at " + i : "JSON: unexpected end");
        }

        static void Skip(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        static void Expect(string s, ref int i, char c)
        {
            Skip(s, ref i);
            if (i >= s.Length || s[i] != c) throw Error(s, i);
            i++;
        }

        // After a member: true on a comma, false on the closing bracket.
        static bool Next(string s, ref int i, char close)
        {
            Skip(s, ref i);
            if (i < s.Length && s[i] == ',') { i++; return true; }
            Expect(s, ref i, close);
            return false;
        }

        static JSONNode Read(string s, ref int i)
        {
            Skip(s, ref i);
            if (i >= s.Length) throw Error(s, i);
            char c = s[i];
            if (c == '{')
            {
                JSONObject obj = new JSONObject();
                i++;
                Skip(s, ref i);
                if (i < s.Length && s[i] == '}') { i++; return obj; }
                for (bool more = true; more; )
                {
                    Skip(s, ref i);
                    // Keys must be quoted in this stub; SimpleJSON's parser also reads an unquoted
                    // key.
                    if (i >= s.Length || s[i] != '"') throw Error(s, i);
                    string key = ReadString(s, ref i);
                    Expect(s, ref i, ':');
                    obj.Add(key, Read(s, ref i));
                    more = Next(s, ref i, '}');
                }
                return obj;
            }
            if (c == '[')
            {
                JSONArray arr = new JSONArray();
                i++;
                Skip(s, ref i);
                if (i < s.Length && s[i] == ']') { i++; return arr; }
                for (bool more = true; more; more = Next(s, ref i, ']')) arr.items.Add(Read(s, ref i));
                return arr;
            }
            if (c == '"') return new JSONNode(ReadString(s, ref i), true);
            int start = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
            string word = s.Substring(start, i - start);
            double d;
            // Only lower-case null, true and false are recognised here, where SimpleJSON matches
            // them in any case.
            if (word == "null") return null;
            if (word == "true" || word == "false"
                || (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d)))
                return new JSONNode(word, false);
            // Any other bare word throws a FormatException in this stub, while SimpleJSON's parser
            // keeps such a word as a string.
            throw Error(s, start);
        }

        static string ReadString(string s, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            for (i++; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"') { i++; return sb.ToString(); }
                if (c != '\\') { sb.Append(c); continue; }
                if (++i >= s.Length) break;
                switch (s[i])
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (i + 4 >= s.Length) throw Error(s, i);
                        sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
                        i += 4;
                        break;
                    default: sb.Append(s[i]); break;
                }
            }
            throw Error(s, i);
        }
    }
}
