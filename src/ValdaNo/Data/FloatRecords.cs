/*
 * Stores named floats as two parallel lists that Unity's serializer can persist, pairing each key
 * with a value by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.Data
{
    // Named float values that Unity's serializer can persist; a missing key reads as 0.
    [Serializable]
    public class FloatRecords
    {
        /// <summary>
        /// keys[i] pairs with values[i]. Add appends to both lists so they keep the same length,
        /// and every lookup is a linear IndexOf search.
        /// </summary>
        [SerializeField] List<string> keys = new();
        [SerializeField] List<float> values = new();

        public List<string> Keys => keys;
        public List<float> Values => values;
        public int Count => keys.Count;

        public float this[string key]
        {
            get => TryGetValue(key, out float value) ? value : 0f;
            set
            {
                // Setting an unknown key appends it; setting a known key updates its first
                // occurrence in place.
                int i = keys.IndexOf(key);
                if (i < 0)
                    Add(key, value);
                else
                    values[i] = value;
            }
        }

        /// <summary>
        /// Adding a key that is already present appends a second entry, which lookups never reach
        /// because IndexOf finds the first.
        /// </summary>
        public void Add(string key, float value)
        {
            keys.Add(key);
            values.Add(value);
        }

        public bool ContainsKey(string key) => keys.Contains(key);

        /// <summary>
        /// On a missing key, value is set to 0, the same value the indexer reads.
        /// </summary>
        public bool TryGetValue(string key, out float value)
        {
            int i = keys.IndexOf(key);
            value = i < 0 ? 0f : values[i];
            return i >= 0;
        }
    }
}
