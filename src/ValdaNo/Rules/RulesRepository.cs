/*
 * Registers every class marked with RuleAttribute under its rule name and hands it out by name.
 * Init scans the loadable types through ByAttribute, creates one instance of each with
 * Activator.CreateInstance and keeps it in a shared dictionary. The Get and TryGet overloads then
 * return that same instance on every lookup, typed as the requested type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ValdaNo.Data;
using FuseBox;

namespace ValdaNo.Rules
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RuleAttribute: Attribute {
        public readonly string name;

        public RuleAttribute(string name) {
            this.name = name;
        }
    }

    // uses attribute for rules collection to instantiate rules by name
    public static class RulesRepository {
        private static readonly Dictionary<string, object> rules = new Dictionary<string, object>();

        public static void Init() {
            foreach (var (ruleType, attribute) in ByAttribute(typeof(RuleAttribute))) {
                // Dictionary.Add throws on a duplicate rule name, so two classes sharing a name,
                // or a second Init call, fail here. Activator.CreateInstance needs each rule class
                // to have a public parameterless constructor.
                rules.Add(((RuleAttribute)attribute).name, Activator.CreateInstance(ruleType));
            }
        }

        public static T Get<T>(JsonNode ruleName) where T : class => Get<T>((string)ruleName);

        /// <summary>
        /// Returns null instead of throwing when the lookup fails.
        /// </summary>
        public static T Get<T>(string ruleName) where T : class => TryGet<T>(ruleName, out var rule) ? rule : null;

        public static bool TryGet<T>(JsonNode ruleName, out T rule) where T : class => TryGet<T>((string)ruleName, out rule);

        public static bool TryGet<T>(string ruleName, out T rule) where T : class {
            // A missing name and an instance of the wrong type both log a warning and give null.
            if (rules.TryGetValue(ruleName, out var ruleBoxed) && ruleBoxed is T t) {
                rule = t;
                return true;
            } else {
                Debug.LogWarning($"Unknown rule {ruleName}");
                rule = null;
                return false;
            }
        }

        /// <summary>
        /// Get all non-abstract types marked with the given attribute
        /// </summary>
        public static IEnumerable<(Type, Attribute)> ByAttribute(Type filter, params Assembly[] assemblies) {
            if (filter == null) throw new ArgumentNullException(nameof(filter));
            if (!filter.IsSubclassOf(typeof(Attribute))) throw new ArgumentException("Not an attribute", nameof(filter));

            foreach (var t in ReflectionUtils.GetAllLoadableTypes(assemblies))
                if (t.GetCustomAttribute(filter) != null && !t.IsAbstract)
                    yield return (t, t.GetCustomAttribute(filter));
        }
    }
}
