// Stand-in for UnityEngine.JsonUtility and ISerializationCallbackReceiver: Unity's field rules (public or [SerializeField]
// instance fields; [Serializable] classes/structs, List<T> and arrays of them, primitives, strings, enums as ints;
// engine object references and other types skipped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        const int MaxDepth = 10;

        // Nesting of serialized objects (a list is not a level of its own), as Unity counts its depth limit.
        static int nesting;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            // Types derived from UnityEngine.Object are constructed here too, while Unity's
            // FromJson rejects them and needs FromJsonOverwrite for those.
            var obj = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            using var doc = JsonDocument.Parse(json);
            ReadObject(doc.RootElement, objectToOverwrite);
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !IsEngineObjectBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            return chain.SelectMany(t => t.GetFields(flags)).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType));
        }

        static bool IsEngineObjectBase(Type t) => t.Namespace == "UnityEngine" && typeof(Object).IsAssignableFrom(t);

        static bool IsList(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (IsList(t))
            {
                var e = ElementType(t);
                return (!t.IsArray || t.GetArrayRank() == 1) && !IsList(e) && IsSerializable(e);
            }
            // Fields holding engine objects are left out here, while Unity writes them as an
            // instance id.
            return !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            var fields = nesting < MaxDepth ? Fields(obj.GetType()).ToList() : new List<FieldInfo>();
            sb.Append('{');
            nesting++;
            for (var i = 0; i < fields.Count; i++)
            {
                sb.Append(i > 0 ? "," : "");
                NewLine(sb, pretty, depth + 1);
                WriteString(sb, fields[i].Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType, pretty, depth + 1);
            }
            nesting--;
            if (fields.Count > 0)
            {
                NewLine(sb, pretty, depth);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object value, Type type, bool pretty, int depth)
        {
            if (type == typeof(string))
            {
                WriteString(sb, (string)value ?? "");
            }
            else if (type == typeof(bool))
            {
                sb.Append((bool)value ? "true" : "false");
            }
            else if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (type == typeof(float) || type == typeof(double))
            {
                var d = Convert.ToDouble(value);
                var text = type == typeof(float) ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture);
                sb.Append(double.IsFinite(d) ? (text.IndexOfAny(new[] { '.', 'E' }) < 0 ? text + ".0" : text) : "\"" + text + "\"");
            }
            else if (type.IsPrimitive)
            {
                sb.Append(Convert.ToString(type == typeof(char) ? (int)(char)value : value, CultureInfo.InvariantCulture));
            }
            else if (IsList(type))
            {
                var items = ((IEnumerable)value)?.Cast<object>().ToList() ?? new List<object>();
                sb.Append('[');
                for (var i = 0; i < items.Count; i++)
                {
                    sb.Append(i > 0 ? "," : "");
                    NewLine(sb, pretty, depth + 1);
                    WriteValue(sb, items[i], ElementType(type), pretty, depth + 1);
                }
                if (items.Count > 0)
                {
                    NewLine(sb, pretty, depth);
                }
                sb.Append(']');
            }
            else
            {
                WriteObject(sb, value ?? Activator.CreateInstance(type, true), pretty, depth);
            }
        }

        static void NewLine(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty)
            {
                sb.Append('\n').Append(' ', depth * 4);
            }
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20)
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }

        static void ReadObject(JsonElement e, object target)
        {
            if (e.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (var f in Fields(target.GetType()))
            {
                if (e.TryGetProperty(f.Name, out var v))
                {
                    f.SetValue(target, ReadValue(v, f.FieldType, f.GetValue(target)));
                }
            }
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        static object ReadValue(JsonElement e, Type type, object existing)
        {
            var kind = e.ValueKind;
            if (type == typeof(string))
            {
                return kind == JsonValueKind.String ? e.GetString() : existing;
            }
            if (type == typeof(bool))
            {
                return kind == JsonValueKind.True || kind == JsonValueKind.False ? e.GetBoolean() : existing;
            }
            if (type.IsEnum || type.IsPrimitive)
            {
                if (kind == JsonValueKind.String && (type == typeof(float) || type == typeof(double)))
                {
                    return Convert.ChangeType(double.Parse(e.GetString(), CultureInfo.InvariantCulture), type);
                }
                if (kind != JsonValueKind.Number)
                {
                    return existing;
                }
                object number = e.TryGetInt64(out var l) ? l : e.GetDouble();
                return type.IsEnum ? Enum.ToObject(type, Convert.ToInt64(number)) : Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            if (IsList(type))
            {
                if (kind != JsonValueKind.Array)
                {
                    return existing;
                }
                var elementType = ElementType(type);
                var items = e.EnumerateArray()
                    .Select(item => ReadValue(item, elementType, elementType.IsValueType ? Activator.CreateInstance(elementType) : null)).ToList();
                IList result = type.IsArray ? Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
                for (var i = 0; i < items.Count; i++)
                {
                    if (type.IsArray)
                    {
                        result[i] = items[i];
                    }
                    else
                    {
                        result.Add(items[i]);
                    }
                }
                return result;
            }
            var target = existing ?? Activator.CreateInstance(type, true);
            ReadObject(e, target);
            return target;
        }
    }
}
