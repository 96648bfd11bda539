/*
 * Treats null and empty strings alike as not filled.
 */
namespace ValdaNo
{
    public static class StringX
    {
        public static bool IsFilled(this string s) => !string.IsNullOrEmpty(s);
    }
}
