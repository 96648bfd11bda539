// Stand-in for UnityEngine.Pool.CollectionPool (reuses cleared collections).
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    public class CollectionPool<TCollection, TItem> where TCollection : class, ICollection<TItem>, new()
    {
        static readonly Stack<TCollection> pool = new Stack<TCollection>();

        public static TCollection Get() => pool.Count > 0 ? pool.Pop() : new TCollection();

        public static void Release(TCollection toRelease)
        {
            toRelease.Clear();
            pool.Push(toRelease);
        }
    }
}
