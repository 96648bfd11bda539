/*
 * Represents one parsed JSON value and lets data code read it leniently: a missing key or index
 * yields a null node instead of throwing, and implicit conversions turn any node into a string,
 * number, bool or Date with defaults. Dictionary keys keep their insertion order in a separate
 * list, which enumeration, keys and Merge follow. A dictionary that holds a "records" child
 * counts, lists, enumerates and finds keys through that child. The class also provides deep
 * merging, overrides via Extend, parsing of children, and threshold tables for bucketed or
 * interpolated lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ValdaNo.Localization;

namespace ValdaNo.Data
{
    public class JsonNode : IEnumerable<JsonNode>, ILocalizationScope, IIconsScope, ITechScope
    {
        const string RECORDS = "records";

        // null, string, double, bool, List<JsonNode> or Dictionary<string, JsonNode>
        public object backend;
        string name;
        /// <summary>
        /// Insertion order of the dictionary's keys. It must stay in step with dict: the
        /// constructor seeds it from the given dictionary and Add extends it.
        /// </summary>
        readonly List<string> order = new();

        public JsonNode(object backend = null, string name = null)
        {
            this.backend = backend;
            this.name = name;
            if (backend is Dictionary<string, JsonNode> dict)
                order.AddRange(dict.Keys);
        }

        Dictionary<string, JsonNode> dict => backend as Dictionary<string, JsonNode>;
        List<JsonNode> list => backend as List<JsonNode>;

        // A node holding "records" lists, counts and finds those records as its own entries.
        JsonNode records => dict != null && dict.TryGetValue(RECORDS, out JsonNode r) ? r : null;

        public bool isNull => backend == null;

        /// <summary>
        /// A missing key gives a new null node that carries the key as its name and is not stored
        /// in this node.
        /// </summary>
        public JsonNode this[string key] => TryGetValue(key, out JsonNode node) ? node : new JsonNode(null, key);
        /// <summary>
        /// A non-list node or an out-of-range index gives a new null node.
        /// </summary>
        public JsonNode this[int index] => list != null && index >= 0 && index < list.Count ? list[index] : new JsonNode();

        public bool TryGetValue(string key, out JsonNode node)
        {
            node = null;
            // This node's own keys take precedence over those of its records child.
            return key != null && dict != null && (dict.TryGetValue(key, out node) || (records?.TryGetValue(key, out node) ?? false));
        }

        /// <summary>
        /// On a list, tests whether any element's string form equals key; on any other node, tests
        /// for the key.
        /// </summary>
        public bool Contains(string key) => list != null ? list.Any(n => (string)n == key) : TryGetValue(key, out _);

        /// <summary>
        /// Uses the records child's keys first, then list elements as strings, then this node's own
        /// keys in order. The order list is returned itself, not a copy.
        /// </summary>
        public List<string> keys => records?.keys ?? (list != null ? list.Select(n => (string)n).ToList() : order);

        /// <summary>
        /// Uses the records child's count first, then the list length, then the dictionary size;
        /// scalars and null count 0.
        /// </summary>
        public int Count => records?.Count ?? list?.Count ?? dict?.Count ?? 0;

        public IEnumerator<JsonNode> GetEnumerator()
        {
            IEnumerable<JsonNode> items = records ?? (list != null ? list : dict != null ? order.Select(k => dict[k]) : Enumerable.Empty<JsonNode>());
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public JsonNode Add(string key) => Add(key, new JsonNode(new Dictionary<string, JsonNode>()));

        /// <summary>
        /// Only works on a dictionary node. Replacing an existing key keeps its position, and the
        /// value is renamed to the key.
        /// </summary>
        public JsonNode Add(string key, JsonNode value)
        {
            if (!dict.ContainsKey(key))
                order.Add(key);
            dict[key] = value;
            value.name = key;
            return value;
        }

        // Deep merge: dictionaries are merged key by key (copied when new here), anything else is replaced.
        public void Merge(JsonNode other)
        {
            // Walks other's order and reads other.dict, so other must be a dictionary. Example:
            // merging {a:{x:1}} into {a:{y:2}} gives {a:{x:1,y:2}}, while merging {a:3} replaces
            // a. A dictionary new to this node is merged into a freshly created node, so nested
            // dictionaries are copied, whereas scalars and lists are shared with other.
            foreach (string key in other.order)
            {
                JsonNode incoming = other.dict[key];
                if (dict.TryGetValue(key, out JsonNode mine) && mine.dict != null && incoming.dict != null)
                    mine.Merge(incoming);
                else if (incoming.dict != null)
                    Add(key).Merge(incoming);
                else
                    Add(key, incoming);
            }
        }

        // A copy of this dictionary whose entries are overridden by those of the child under key.
        public JsonNode Extend(string key)
        {
            // Example: for {salary:10, 2020:{salary:12}}, Extend("2020") gives salary 12, and the
            // 2020 key is still present in the copy. The result keeps this node's name.
            var result = new JsonNode(new Dictionary<string, JsonNode>(), name);
            result.Merge(this);
            if (TryGetValue(key, out JsonNode ext) && ext.dict != null)
                result.Merge(ext);
            return result;
        }

        public T As<T>()
        {
            // Returns the node itself when T is JsonNode or one of its interfaces.
            if (this is T self)
                return self;
            // Uses reflection on every call to find a static implicit conversion from JsonNode to
            // T, declared either here or on T. First throws if no such conversion exists.
            var op = typeof(JsonNode).GetMethods().Concat(typeof(T).GetMethods())
                .First(m => m.Name == "op_Implicit" && m.ReturnType == typeof(T) && m.GetParameters()[0].ParameterType == typeof(JsonNode));
            return (T)op.Invoke(null, new object[] { this });
        }

        /// <summary>
        /// The default is used only when the key is absent; a key that is present with a null value
        /// converts the way a null node does.
        /// </summary>
        public T Get<T>(string key, T defaultValue) => Contains(key) ? this[key].As<T>() : defaultValue;

        public T[] TryAsArray<T>(string key)
        {
            JsonNode node = this[key];
            // A null or missing value gives an empty array, a list converts element by element,
            // and a single value becomes a one-element array.
            return node.isNull ? new T[0] : node.list != null ? node.Select(n => n.As<T>()).ToArray() : new[] { node.As<T>() };
        }

        public List<T> TryAsList<T>(string key) => TryAsArray<T>(key).ToList();

        // Runs a parser on every child, keeps the results it accepts and logs the messages of those it refuses.
        public List<TValue> Parse<TMessage, TValue>(Func<JsonNode, (bool, TMessage, TValue)> parser)
        {
            var results = new List<TValue>();
            // Visits children in GetEnumerator order, which goes through the records child when
            // there is one.
            foreach (JsonNode child in this)
            {
                // A refused child whose message is null is dropped without a warning.
                var (ok, message, value) = parser(child);
                if (ok)
                    results.Add(value);
                else if (message != null)
                    UnityEngine.Debug.LogWarning($"[DATA] {name}: {message}");
            }
            return results;
        }

        // Tables: a "header" row (or any row) gives the columns; BucketPick finds the last column whose
        // threshold in row `thresholds` is <= value and returns that column's cell in row `pick`.
        int BucketIndex(float value, string thresholds)
        {
            // Example: with a thresholds row [0,10,20] and value 15, the index is 1, because 10 <=
            // 15 but 20 > 15. The first threshold is never compared, so a value below it still
            // gives index 0.
            JsonNode row = this[thresholds];
            int i = 0;
            while (i + 1 < row.Count && (float)row[i + 1] <= value)
                i++;
            return i;
        }

        public JsonNode BucketPick(float value, string thresholds, string pick) => this[pick][BucketIndex(value, thresholds)];

        public float BucketStep(float value, string header, string rowId) => (float)BucketPick(value, header, rowId);

        public float BracketLerp(float value, string header, string rowId)
        {
            JsonNode xs = this[header], ys = this[rowId];
            int i = BucketIndex(value, header);
            // Beyond the last column, or at or below the chosen column's threshold, returns that
            // column's cell without interpolating.
            if (i + 1 >= xs.Count || value <= (float)xs[i])
                return (float)ys[i];
            // Example: header [0,10,20], row [100,200,400], value 15: i = 1, t = 0.5, so the
            // result is 200 + 200 × 0.5 = 300.
            float t = (value - (float)xs[i]) / ((float)xs[i + 1] - (float)xs[i]);
            return (float)ys[i] + ((float)ys[i + 1] - (float)ys[i]) * t;
        }

        // Tables: the "header" row names the columns; returns the cell of row rowId under column.
        public JsonNode TableLookup(string column, string rowId) => this[rowId][this["header"].keys.IndexOf(column)];

        public string prefix => (string)this["loc-prefix"];
        string IIconsScope.prefix => (string)this["icon-prefix"];
        string ITechScope.prefix => (string)this["tech-prefix"];

        /// <summary>
        /// Strings are parsed with the invariant culture. Unparsable strings, null, lists and
        /// dictionaries give 0.
        /// </summary>
        double ToDouble() => backend switch
        {
            double d => d,
            bool b => b ? 1 : 0,
            string s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0,
            _ => 0
        };

        /// <summary>
        /// Lists and dictionaries have no string form and give null.
        /// </summary>
        public override string ToString() => backend switch
        {
            double d => d.ToString(CultureInfo.InvariantCulture),
            bool b => b ? "true" : "false",
            string s => s,
            _ => null
        };

        public static implicit operator string(JsonNode n) => n?.ToString();
        public static implicit operator float(JsonNode n) => (float)(n?.ToDouble() ?? 0);
        public static implicit operator long(JsonNode n) => (long)(n?.ToDouble() ?? 0);
        public static implicit operator int(JsonNode n) => (int)(n?.ToDouble() ?? 0);
        /// <summary>
        /// A string is true only when it is exactly "true", a number is true when it is non-zero,
        /// and a null reference is false.
        /// </summary>
        public static implicit operator bool(JsonNode n) => n != null && (n.backend is bool b ? b : n.backend is string s ? s == "true" : n.ToDouble() != 0);
        /// <summary>
        /// A null node gives the default Date; any other node goes through Date.Parse on its string
        /// form.
        /// </summary>
        public static implicit operator Date(JsonNode n) => n == null || n.isNull ? default : Date.Parse(n);
        public static implicit operator JsonNode(bool b) => new JsonNode(b);
    }
}
