// Stand-in for UnityEngine.JsonUtility: public and [SerializeField] fields of [Serializable]
// classes, declaration order, compact form; FromJsonOverwrite keeps fields the JSON lacks.
// The game stores strings, bools, ints, floats, lists and nested classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            var obj = (T)Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using var doc = JsonDocument.Parse(json);
            ReadInto(objectToOverwrite, doc.RootElement);
        }

        static IEnumerable<FieldInfo> FieldsOf(Type type)
        {
            // GetFields without DeclaredOnly leaves out private fields declared in base classes,
            // so a private [SerializeField] field of a base class is neither written nor read.
            // Unity's JsonUtility includes it.
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (Cloner.IsSerialized(f)) yield return f;
        }

        static Type ElementOf(Type list) => list.GetGenericArguments()[0];

        // Writing ----------------------------------------------------------------------------
        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            string comma = "";
            foreach (var f in FieldsOf(obj.GetType()))
            {
                sb.Append(comma);
                comma = ",";
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type type)
        {
            if (type == typeof(string)) WriteString(sb, (string)v ?? "");
            else if (type == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (type == typeof(float))
            {
                string s = ((float)v).ToString("R", CultureInfo.InvariantCulture);
                sb.Append(s);
                if (s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0) sb.Append(".0");
            }
            else if (type.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is IList list)
            {
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    WriteValue(sb, list[i], ElementOf(type));
                }
                sb.Append(']');
            }
            else if (type.IsGenericType) sb.Append("[]");     // a null list
            else WriteObject(sb, v ?? Activator.CreateInstance(type, true));
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // Reading: a value of the wrong kind leaves the field as it was ----------------------
        static readonly object Keep = new object();

        static void ReadInto(object target, JsonElement obj)
        {
            foreach (var f in FieldsOf(target.GetType()))
            {
                if (!obj.TryGetProperty(f.Name, out var el)) continue;
                var v = ReadValue(el, f.FieldType, f.GetValue(target));
                if (v != Keep) f.SetValue(target, v);
            }
        }

        static object ReadValue(JsonElement el, Type type, object existing)
        {
            var kind = el.ValueKind;
            if (type == typeof(string)) return kind == JsonValueKind.String ? el.GetString() : Keep;
            if (type == typeof(bool)) return kind == JsonValueKind.True || kind == JsonValueKind.False ? el.GetBoolean() : Keep;
            if (type.IsPrimitive) return kind == JsonValueKind.Number ? Convert.ChangeType(el.GetDouble(), type, CultureInfo.InvariantCulture) : Keep;
            // Only List<T> is read as a JSON array. A T[] field is not generic, so it reaches the
            // object check below and keeps its old value, whereas Unity's JsonUtility fills arrays
            // too.
            if (type.IsGenericType)
            {
                if (kind != JsonValueKind.Array) return Keep;
                var elem = ElementOf(type);
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in el.EnumerateArray())
                {
                    var v = ReadValue(e, elem, null);
                    list.Add(v != Keep ? v : elem == typeof(string) ? "" : Activator.CreateInstance(elem, true));
                }
                return list;
            }
            if (kind != JsonValueKind.Object) return Keep;
            var target = existing ?? Activator.CreateInstance(type, true);
            ReadInto(target, el);
            return target;
        }
    }
}
