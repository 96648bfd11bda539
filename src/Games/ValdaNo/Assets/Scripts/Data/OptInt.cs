using System;

namespace ValdaNo
{
    // An inspector value that may be left unset.
    [Serializable]
    public class OptInt
    {
        public bool active;
        public int value;

        public static implicit operator OptInt(int value) => new OptInt { active = true, value = value };
        public static implicit operator int(OptInt opt) => opt.value;
    }
}
