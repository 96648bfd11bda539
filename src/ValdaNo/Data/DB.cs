/*
 * Holds the game's data as named JsonNode sections that are created empty on first access and
 * filled by Append. Append merges each top-level key of a parsed data file into the section of
 * that name. Because Merge combines dictionaries key by key and replaces other values, a later
 * file extends or overrides what earlier files set. Reset drops every section, so data must be
 * appended again before the properties return anything but empty nodes.
 */
using System.Collections.Generic;

namespace ValdaNo.Data
{
    // The game's data: each top-level key of a data file is a section, merged into the section of that name.
    public static class DB
    {
        /// <summary>
        /// Keyed by section id: the top-level keys of appended files, plus any id read through a
        /// property below.
        /// </summary>
        static readonly Dictionary<string, JsonNode> sections = new();

        /// <summary>
        /// Creates the section as an empty dictionary node named after the id. A read of a section
        /// with no data then gets a node with Count 0 instead of failing, and Append has a node to
        /// merge into.
        /// </summary>
        static JsonNode Section(string id)
        {
            if (!sections.TryGetValue(id, out JsonNode node))
                sections.Add(id, node = new JsonNode(new Dictionary<string, JsonNode>(), id));
            return node;
        }

        public static JsonNode settings => Section("settings");
        public static JsonNode industries => Section("industries");
        public static JsonNode difficulties => Section("difficulties");
        public static JsonNode loans => Section("loans");
        public static JsonNode deals => Section("deals");
        public static JsonNode rules => Section("rules");
        public static JsonNode score => Section("score");
        public static JsonNode staff => Section("staff");
        public static JsonNode seniorities => Section("seniorities");
        public static JsonNode skills => Section("skills");
        public static JsonNode avatars => Section("avatars");
        public static JsonNode tasks => Section("tasks");
        public static JsonNode techs => Section("techs");
        public static JsonNode themes => Section("themes");
        public static JsonNode genres => Section("genres");
        public static JsonNode ratings => Section("ratings");
        public static JsonNode sizes => Section("sizes");
        public static JsonNode planning => Section("planning");
        public static JsonNode features => Section("features");
        public static JsonNode trends => Section("trends");
        public static JsonNode affinities => Section("affinities");
        public static JsonNode seasons => Section("seasons");
        public static JsonNode markets => Section("markets");
        public static JsonNode audience => Section("audience");
        public static JsonNode critics => Section("critics");
        public static JsonNode prestige => Section("prestige");
        public static JsonNode marketing => Section("marketing");
        public static JsonNode directors => Section("directors");
        public static JsonNode actors => Section("actors");
        public static JsonNode awards => Section("awards");
        public static JsonNode incidents => Section("incidents");
        public static JsonNode entryTypes => Section("entry-types");
        public static JsonNode ipLicenses => Section("ip-licenses");
        public static JsonNode ancillaries => Section("ancillaries");
        public static JsonNode offices => Section("offices");

        /// <summary>
        /// Returns true when the file had at least one top-level key. An empty object returns false
        /// and changes nothing.
        /// </summary>
        public static bool Append(JsonNode root)
        {
            foreach (string id in root.keys)
                Section(id).Merge(root[id]);
            return root.Count > 0;
        }

        /// <summary>
        /// After Reset, the first read of any property recreates its section empty.
        /// </summary>
        public static void Reset() => sections.Clear();

        // Talent records keep their yearly values under the year's key (see JsonNode.Extend).
        public static string GetYearFilter(int year) => year.ToString();
    }
}
