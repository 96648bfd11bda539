/*
 * Keeps textures in one static table keyed by scope and name. Append stores or replaces an entry,
 * Keys lists the names in a scope in sorted order, and Get returns null for a missing pair.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ValdaNo.Data
{
    // Images loaded from the data sets, by scope (the folder they came from) and name.
    public static class ImgDB
    {
        /// <summary>
        /// Wraps a fixed prefix; the three instances below carry the prefixes portraits, logos and
        /// ui.
        /// </summary>
        public class Scope : IImageScope
        {
            public string prefix { get; }
            public Scope(string prefix) => this.prefix = prefix;
        }

        public static readonly Scope portraits = new("portraits");
        public static readonly Scope logos = new("logos");
        public static readonly Scope ui = new("ui");

        static readonly Dictionary<(string, string), Texture2D> images = new();

        public static bool Append(string scope, string name, Texture2D texture)
        {
            // A null texture is still stored, and Append returns false for it.
            images[(scope, name)] = texture;
            return texture != null;
        }

        /// <summary>
        /// Scans every stored key, so the cost grows with the total number of images, not just with
        /// the size of the scope.
        /// </summary>
        public static IEnumerable<string> Keys(string scope) => images.Keys.Where(k => k.Item1 == scope).Select(k => k.Item2).OrderBy(k => k);

        public static Texture2D Get(string scope, string key) => images.TryGetValue((scope, key), out Texture2D texture) ? texture : null;
    }
}
