/*
 * Maps icon keys to sprites from an IconsRegister. Init loads them into a lowercase-keyed cache,
 * and it must run before Get can find anything. Lookup keys join an optional scope prefix, the key
 * and an optional size postfix, all lowercased.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ValdaNo.Data;

namespace ValdaNo.Services
{
    public class IconsSvc : MonoBehaviour
    {
        private const string SIZE_SMALL_SUFFIX = "-24x24";
        private const string SIZE_MEDIUM_SUFFIX = "-60x60";
        private const string SIZE_LARGE_SUFFIX = "-90x90";
        private const string SIZE_CUSTOM_SUFFIX = "-custom";


        private readonly Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

        public IconsRegister register;

        public static IconsSvc I { get; private set; }
        void Awake() => I = this;

        public void Init()
        {
            foreach(var rec in register.records)
            {
                // Keys that differ only in case collide; the first record is kept and an error is
                // logged.
                if(cache.ContainsKey(rec.key.ToLowerInvariant()))
                {
                    Debug.LogError("Duplicate key " + rec.key + "in icon repository " + name);
                }
                else
                {
                    cache.Add(rec.key.ToLowerInvariant(), rec.icon);
                }
            }
        }

        public string BuildKey(string key, IIconsScope scope, string postfix = null)
        {
            if (!key.IsFilled()) return null;

            // A scope prefix "Feature." becomes "feature.". With key "Star" and postfix "-24x24"
            // the result is "feature.star-24x24". A null scope or empty prefix adds nothing.
            var prefixStr = scope?.prefix is string prefix && prefix.IsFilled() ? $"{prefix.ToLowerInvariant().TrimEnd('.')}." : "";
            var postfixStr = postfix ?? "";

            return prefixStr + key.ToLowerInvariant() + postfixStr.ToLowerInvariant();
        }

        public Sprite Get(string key, IIconsScope scope, string postfix = null)
        {
            if(!key.IsFilled()) return null;
            
            key = BuildKey(key, scope, postfix);

            // A key missing from the cache gives null rather than an error.
            if(cache.TryGetValue(key, out var sprite))
            {
                return sprite;
            }

            return null;
        }

        public Sprite Get(string key, IIconsScope scope, IconSizes size = IconSizes.SMALL_24)
        {
            return Get(key, scope, GetSizeSuffix(size));
        }

        /// <summary>
        /// NONE and any unlisted size add no suffix.
        /// </summary>
        private string GetSizeSuffix(IconSizes size) => size switch
        {
            IconSizes.NONE      => "",
            IconSizes.LARGE_90  => SIZE_LARGE_SUFFIX,
            IconSizes.SMALL_24  => SIZE_SMALL_SUFFIX,
            IconSizes.MEDIUM_60 => SIZE_MEDIUM_SUFFIX,
            IconSizes.CUSTOM    => SIZE_CUSTOM_SUFFIX,

            _ => ""
        };
    }
}
