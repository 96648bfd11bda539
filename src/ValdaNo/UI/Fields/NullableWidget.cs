/*
 * Treats null and empty strings as missing and shows one visual set or the other to match. It
 * returns the result so that callers can skip writing the value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValdaNo.UI
{
    public class NullableWidget : MonoBehaviour
    {
        public List<GameObject> nullVisuals = new();
        public List<GameObject> valueVisuals = new();

        public bool isNull { get; private set; }

        public bool CheckForNull(object value)
        {
            isNull = value == null || value is string s && !s.IsFilled();
            foreach (var v in nullVisuals) v.SetActive(isNull);
            foreach (var v in valueVisuals) v.SetActive(!isNull);
            return isNull;
        }
    }
}
