// Stand-in for Unity's scene/prefab serialisation: field wiring when a component is added, and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Wiring
    {
        const int MaxDepth = 10;
        static int depth;

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static void Wire(Object target)
        {
            if (depth >= MaxDepth)
            {
                return;
            }
            depth++;
            try
            {
                WireFields(target, (target as Component)?.gameObject);
            }
            finally
            {
                depth--;
            }
        }

        static void WireFields(object target, GameObject owner)
        {
            // What sits on the owner's own object comes first, so that the parts wired after it find it as an ancestor.
            foreach (var f in Fields(target.GetType()).Where(IsSerialized).OrderBy(f => Engine.placement(f.FieldType, f.Name) is Engine.Placement.Beside or Engine.Placement.Own ? 0 : 1))
            {
                if (f.GetValue(target) == null)
                {
                    var value = Create(f.FieldType, f.Name, owner);
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static object Create(Type type, string name, GameObject owner)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsAbstract || type.IsInterface || depth >= MaxDepth || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }
            // A null GameObject or component field gets an object found up the parent chain, on
            // the owner, or on a new child named after the field. Unity never looks up or creates
            // objects for an empty reference field, which stays null until something is assigned.
            if (owner != null && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                var place = typeof(Transform).IsAssignableFrom(type) ? Engine.Placement.Child : Engine.placement(type, name);
                if (place == Engine.Placement.Ancestor || place == Engine.Placement.Beside)
                {
                    for (var t = owner.transform; t != null; t = t.parent)
                    {
                        var found = t.gameObject.GetComponent(type);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                // A scene root keeps its parts on children.
                if ((place == Engine.Placement.Beside || place == Engine.Placement.Own) && owner.transform.parent != null)
                {
                    return owner.GetComponent(type) ?? owner.AddComponent(type);
                }
                var child = new GameObject(name) { template = place == Engine.Placement.Template };
                child.activeSelfFlag = !child.template;
                child.transform.SetParent(owner.transform, false);
                return type == typeof(GameObject) ? (object)child : child.AddComponent(type);
            }
            // A null ScriptableObject field gets a fresh instance here, while in Unity such a
            // field stays null unless an asset is assigned.
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return ScriptableObject.CreateInstance(type);
            }
            if (IsSerializableClass(type))
            {
                var value = Activator.CreateInstance(type, true);
                depth++;
                WireFields(value, owner);
                depth--;
                return value;
            }
            return null;
        }
    }

    static class Cloning
    {
        internal static Object Instantiate(Object original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // Here, an original that is neither a GameObject nor a Component fails this cast,
            // while Unity's Instantiate also clones other objects such as ScriptableObjects.
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copy = Build(source, map);
            // A clone of a template is made active even when the template is inactive, unlike
            // Unity, where a clone keeps the original's active state.
            copy.activeSelfFlag |= source.template;
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (parent == null)
            {
                Engine.SyncTree(copy);
            }
            return map[original];
        }

        static GameObject Build(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { activeSelfFlag = source.activeSelf };
            go.transform.CopyFrom(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var original in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var component = (Component)Activator.CreateInstance(original.GetType(), true);
                component.gameObjectRef = go;
                go.components.Add(component);
                component.OnAttached();
                map[original] = component;
                if (component is Behaviour behaviour)
                {
                    behaviour.enabledFlag = ((Behaviour)original).enabledFlag;
                }
                if (component is MonoBehaviour mono)
                {
                    Engine.Track(mono);
                }
            }
            foreach (var child in source.transform.children)
            {
                Build(child.gameObject, map).transform.Link(go.transform);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Wiring.Fields(source.GetType()))
            {
                var copyable = f.DeclaringType.Assembly == typeof(Object).Assembly || Wiring.IsSerialized(f);
                if (copyable && TryCopy(f.GetValue(source), map, depth, out var value))
                {
                    f.SetValue(target, value);
                }
            }
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            var type = value.GetType();
            if (depth > 8)
            {
                return false;
            }
            if (value is Array array)
            {
                var items = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    if (!TryCopy(array.GetValue(i), map, depth + 1, out var item))
                    {
                        return false;
                    }
                    items.SetValue(item, i);
                }
                copy = items;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    if (!TryCopy(element, map, depth + 1, out var item))
                    {
                        return false;
                    }
                    list.Add(item);
                }
                copy = list;
                return true;
            }
            if (Wiring.IsSerializableClass(type))
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
