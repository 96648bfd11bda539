/*
 * Base for loading steps: Load does the work, and subclasses report progress.
 */
using UnityEngine;

namespace WelraNix.GameFlow
{
    public abstract class AsyncLoadOp
    {
        public float progress { get; protected set; }
        public abstract Awaitable Load();
    }
}
