/*
 * Holds one date with the ids of the movies and seasons tied to it.
 */
using System.Collections.Generic;

namespace ValdaNo
{
    public class ReleaseWindow
    {
        public Date date;
        public readonly List<string> movieIds = new();
        public readonly List<string> seasonIds = new();
    }
}
