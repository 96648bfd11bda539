/*
 * Groups the record ids of a data node by the value of one field, and enumerates the distinct
 * field values. The groups are built on first use. The node comes from a delegate, so Rebuild
 * rereads whatever the source returns at that moment; until Rebuild is called, the groups stay as
 * first built even if the data changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ValdaNo.Data
{
    // Record ids of a data node grouped by the value of one of their fields; enumerates the group ids.
    public class GroupBy : IEnumerable<string>
    {
        readonly Func<JsonNode> source;
        readonly string field;
        Dictionary<string, List<string>> groups;

        public GroupBy(Func<JsonNode> source, string field)
        {
            this.source = source;
            this.field = field;
        }

        public void Rebuild()
        {
            groups = new Dictionary<string, List<string>>();
            JsonNode records = source();
            // A record without the field is grouped under the empty string.
            foreach (string id in records.keys)
                groups.ForceGet((string)records[id][field] ?? "").Add(id);
        }

        Dictionary<string, List<string>> Groups
        {
            get
            {
                if (groups == null)
                    Rebuild();
                return groups;
            }
        }

        public bool HasGroup(string id) => id != null && Groups.ContainsKey(id);

        /// <summary>
        /// A null or unknown id yields a new empty list instead of throwing.
        /// </summary>
        public IReadOnlyList<string> this[string id] => HasGroup(id) ? Groups[id] : new List<string>();

        public IEnumerator<string> GetEnumerator() => Groups.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
