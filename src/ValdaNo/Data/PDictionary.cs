/*
 * Lets a Dictionary survive Unity serialization: before saving it copies its pairs into two lists,
 * and after loading it rebuilds itself from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.Data
{
    // A dictionary that Unity's serializer can persist, as two lists.
    [Serializable]
    public class PDictionary<K, V> : Dictionary<K, V>, ISerializationCallbackReceiver
    {
        [SerializeField] List<K> keys = new();
        [SerializeField] List<V> values = new();

        public void OnBeforeSerialize()
        {
            keys.Clear();
            values.Clear();
            foreach (var pair in this)
            {
                keys.Add(pair.Key);
                values.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();
            // Pairs beyond the length of the shorter list are ignored, and a repeated key keeps
            // its last value.
            for (int i = 0; i < Math.Min(keys.Count, values.Count); i++)
                this[keys[i]] = values[i];
        }
    }
}
