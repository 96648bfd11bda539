using UnityEngine;

namespace ValdaNo
{
    public static class GameObjectX
    {
        // The names from the root of the hierarchy down to this object, separated by '/'.
        public static string FullPath(this GameObject gameObject)
        {
            var parent = gameObject.transform.parent;
            return parent == null ? gameObject.name : parent.gameObject.FullPath() + "/" + gameObject.name;
        }
    }
}
