/*
 * Tests whether the mask holds every bit of the flags; zero flags always pass.
 */
using System;

namespace ValdaNo
{
    public static class Bitmask
    {
        public static bool IsSet<T>(T mask, T flags) where T : Enum => (Convert.ToInt64(mask) & Convert.ToInt64(flags)) == Convert.ToInt64(flags);
    }
}
