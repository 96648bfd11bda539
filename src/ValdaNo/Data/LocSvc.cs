using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using ValdaNo.Localization;

namespace ValdaNo.Data
{
    public class LocSvc : MonoBehaviour
    {
        /// <summary>
        /// Null until Awake runs.
        /// </summary>
        public static LocSvc I { get; private set; }

        public string currentCode { get; set; }

        void Awake()
        {
            I = this;
            // Chosen once, from the languages loaded by then. If none are loaded yet, this is
            // "en".
            currentCode = GetDefaultLanguage();
        }

        // The player's system language when the data has it, else the data's first language.
        public static string GetDefaultLanguage()
        {
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            // "en" only when no language is loaded.
            return LocDB.languages.Contains(code) ? code : LocDB.languages.FirstOrDefault() ?? "en";
        }

        /// <summary>
        /// Key("a", "b") gives "a.b".
        /// </summary>
        public static string Key(params string[] parts) => string.Join(".", parts);

        public void Keys(List<string> results, string prefix) => results.AddRange(LocDB.texts.Keys.Where(k => k.StartsWith(prefix)));

        // scope: a prefix string or an ILocalizationScope. Falls back to the first language, then to the key
        // itself (or null when nullIfMissing).
        public string Get(string key, object scope = null, string suffix = null, object inject0 = null, object inject1 = null,
            object inject2 = null, object inject3 = null, object inject4 = null, object inject5 = null, bool nullIfMissing = false)
        {
            if (key == null)
                return null;
            // A scope that is neither a string nor an ILocalizationScope adds nothing, and null
            // parts count as empty. Example: "genre." + "drama" + ".desc" gives
            // "genre.drama.desc".
            string full = (scope is ILocalizationScope s ? s.prefix : scope as string) + key + suffix;
            string text = LocDB.Get(full, currentCode) ?? LocDB.Get(full, LocDB.languages.FirstOrDefault() ?? "");
            if (text == null)
                return nullIfMissing ? null : full;
            object[] injects = { inject0, inject1, inject2, inject3, inject4, inject5 };
            // Only formatted when an inject is given, so texts without injects keep literal
            // braces. A null inject formats as empty.
            return injects.Any(i => i != null) ? string.Format(text, injects) : text;
        }
    }
}
