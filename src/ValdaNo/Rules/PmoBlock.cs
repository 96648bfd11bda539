using System;
using ValdaNo.Data;
using UnityEngine;

namespace ValdaNo.Rules
{
    // Power, multiplier, offset: x => sign(x) |x|^power * multiplier + offset (a negative x stays negative).
    [Serializable]
    public struct PmoBlock
    {
        public float power;
        public float multiplier;
        public float offset;

        /// <summary>
        /// The sign of the input is kept, so power 2, multiplier 0.5 and offset 1 turn -4 into -16
        /// × 0.5 + 1 = -7.
        /// </summary>
        public float Transform(float value) => (value < 0 ? -1 : 1) * Mathf.Pow(Mathf.Abs(value), power) * multiplier + offset;

        /// <summary>
        /// Missing fields default to power 1, multiplier 1 and offset 0, which leave the value
        /// unchanged.
        /// </summary>
        public static implicit operator PmoBlock(JsonNode n) => new PmoBlock
        {
            power = n.Get("power", 1f),
            multiplier = n.Get("multiplier", 1f),
            offset = n.Get("offset", 0f)
        };
    }
}
