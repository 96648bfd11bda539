using System;

namespace ValdaNo
{
    // An inspector value that may be left unset.
    [Serializable]
    public class OptFloat
    {
        public bool active;
        public float value;

        /// <summary>
        /// An inactive value gives the caller's default.
        /// </summary>
        public float Get(float defaultValue) => active ? value : defaultValue;

        /// <summary>
        /// Assigning a float marks the value active.
        /// </summary>
        public static implicit operator OptFloat(float value) => new OptFloat { active = true, value = value };
    }
}
