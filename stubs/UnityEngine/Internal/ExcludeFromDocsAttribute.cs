// Stand-in for UnityEngine.Internal: the game imports the namespace but uses none of its attributes.
using System;

namespace UnityEngine.Internal
{
    public sealed class ExcludeFromDocsAttribute : Attribute
    {
    }
}
