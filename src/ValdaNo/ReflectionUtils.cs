using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ValdaNo
{
    public static class ReflectionUtils
    {
        // The types of the given assemblies (all loaded ones if none given), skipping those that fail to load.
        public static IEnumerable<Type> GetAllLoadableTypes(params Assembly[] assemblies)
        {
            // With no arguments, scans every assembly loaded in the current domain.
            foreach (Assembly assembly in assemblies.Length > 0 ? assemblies : AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    // e.Types holds null for each type that failed to load; the rest are kept.
                    types = e.Types.Where(t => t != null).ToArray();
                }
                // Lazy iterator: assemblies are scanned only as the caller enumerates, and other
                // exceptions surface then.
                foreach (Type type in types)
                    yield return type;
            }
        }
    }
}
