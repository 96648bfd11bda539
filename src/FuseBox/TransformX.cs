/*
 * Destroys every child object of a transform, leaving the transform itself.
 */
using UnityEngine;

namespace FuseBox
{
    public static class TransformX
    {
        public static void DestroyChildren(this Transform transform)
        {
            foreach (Transform child in transform) Object.Destroy(child.gameObject);
        }
    }
}
