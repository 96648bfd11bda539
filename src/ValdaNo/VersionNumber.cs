/*
 * A ScriptableObject asset that holds a version string.
 */
using UnityEngine;

namespace ValdaNo
{
    public class VersionNumber : ScriptableObject
    {
        public string version;
    }
}
