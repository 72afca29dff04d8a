// Replacement for the SimpleJSON library (not served by any package registry): JSON nodes with the members the game's managers call; parsing hands on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON value. Indexing a key or position that is not there gives an empty (null) node, so
    /// reading data that lacks an entry yields "", 0, false or an empty array instead of throwing.
    /// </summary>
    public abstract class JSONNode
    {
        /// <summary>
        /// Get-only here, and a missing key gives a plain null-valued node; SimpleJSON's indexers
        /// can also set, so nodes here can only be built through Add.
        /// </summary>
        public virtual JSONNode this[string key]
        {
            get { return new JSONData((string)null); }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONData((string)null); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual string Value
        {
            get { return ""; }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : AsInt != 0;
            }
        }

        /// <summary>This node if it is an array, else a new empty array.</summary>
        public JSONArray AsArray
        {
            // Unlike SimpleJSON, whose AsArray gives null for a node that is not an array, this
            // gives a new empty array, so looping over a missing entry runs zero times.
            get { return this as JSONArray ?? new JSONArray(); }
        }

        /// <summary>This node if it is an object, else a new empty object.</summary>
        public JSONClass AsObject
        {
            // Gives a new empty object where SimpleJSON's AsObject would give null.
            get { return this as JSONClass ?? new JSONClass(); }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb);

        public static JSONNode Parse(string json)
        {
            JsonDocumentOptions options = new JsonDocumentOptions();
            options.AllowTrailingCommas = true;
            options.CommentHandling = JsonCommentHandling.Skip;
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                return From(doc.RootElement);
            }
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        obj.Add(p.Name, From(p.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        arr.Add(From(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                case JsonValueKind.Number:
                    return new JSONData(e.GetRawText(), false);
                case JsonValueKind.True:
                    return new JSONData(true);
                case JsonValueKind.False:
                    return new JSONData(false);
                default:
                    return new JSONData((string)null);
            }
        }

        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            sb.Append('"');
        }
    }

    public class JSONArray : JSONNode
    {
        List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : base[index]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public void Add(JSONNode node)
        {
            items.Add(node);
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    /// <summary>A JSON object; keys keep the order they were added in, enumerated as key/value pairs.</summary>
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        List<KeyValuePair<string, JSONNode>> entries = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string key]
        {
            get
            {
                int i = IndexOf(key);
                return i >= 0 ? entries[i].Value : base[key];
            }
        }

        public override int Count
        {
            get { return entries.Count; }
        }

        /// <summary>Adds the entry, or replaces the value of an existing key.</summary>
        public void Add(string key, JSONNode node)
        {
            int i = IndexOf(key);
            KeyValuePair<string, JSONNode> entry = new KeyValuePair<string, JSONNode>(key, node);
            if (i >= 0)
            {
                entries[i] = entry;
            }
            else
            {
                entries.Add(entry);
            }
        }

        int IndexOf(string key)
        {
            return entries.FindIndex(e => e.Key == key);
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < entries.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                Quote(sb, entries[i].Key);
                sb.Append(':');
                entries[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    /// <summary>A string, number, bool or null. Numbers and bools are written unquoted.</summary>
    public class JSONData : JSONNode
    {
        readonly string value;
        readonly bool quoted;

        /// <summary>A string; null stands for JSON null (Value "").</summary>
        public JSONData(string value)
        {
            this.value = value;
            quoted = value != null;
        }

        /// <summary>
        /// Only string, int and bool constructors exist here; SimpleJSON's JSONData also takes
        /// float and double.
        /// </summary>
        public JSONData(int value) : this(value.ToString(CultureInfo.InvariantCulture), false)
        {
        }

        public JSONData(bool value) : this(value ? "true" : "false", false)
        {
        }

        internal JSONData(string literal, bool quoted)
        {
            value = literal;
            this.quoted = quoted;
        }

        public override string Value
        {
            get { return value ?? ""; }
        }

        internal override void Write(StringBuilder sb)
        {
            if (value == null)
            {
                sb.Append("null");
            }
            else if (quoted)
            {
                Quote(sb, value);
            }
            else
            {
                sb.Append(value);
            }
        }
    }
}
