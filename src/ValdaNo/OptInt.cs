using System;

namespace ValdaNo
{
    // An inspector value that may be left unset: a default value is unset until the inspector (or the code) sets it active.
    [Serializable]
    public class OptInt
    {
        public bool active;
        public int value;

        /// <summary>
        /// Unlike OptFloat, a converted int stays inactive.
        /// </summary>
        public static implicit operator OptInt(int value) => new OptInt { value = value };
        /// <summary>
        /// Reads the value whether or not it is active.
        /// </summary>
        public static implicit operator int(OptInt opt) => opt.value;
    }
}
