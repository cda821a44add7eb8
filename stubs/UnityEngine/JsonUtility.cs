// Stand-in for UnityEngine.JsonUtility: public and [SerializeField] fields of [Serializable]
// classes, declaration order, compact form; FromJsonOverwrite keeps fields the JSON lacks.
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
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, prettyPrint, 0);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException) { throw new ArgumentException("JSON parse error: Invalid value."); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                ReadInto(objectToOverwrite, doc.RootElement);
            }
        }

        // Fields -----------------------------------------------------------------------------
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                     && t != typeof(Component) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            var list = new List<FieldInfo>();
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (Cloner.IsSerialized(f)) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        // Writing ----------------------------------------------------------------------------
        static void Indent(StringBuilder sb, bool pretty, int depth)
        {
            if (pretty) sb.Append('\n').Append(' ', depth * 4);
        }

        static void WriteObject(StringBuilder sb, object obj, bool pretty, int depth)
        {
            var fields = FieldsOf(obj.GetType());
            sb.Append('{');
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0) sb.Append(',');
                Indent(sb, pretty, depth + 1);
                WriteString(sb, fields[i].Name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, fields[i].GetValue(obj), fields[i].FieldType, pretty, depth + 1);
            }
            if (fields.Length > 0) Indent(sb, pretty, depth);
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type type, bool pretty, int depth)
        {
            if (type == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (type == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (type == typeof(float)) { WriteFloat(sb, ((float)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type == typeof(double)) { WriteFloat(sb, ((double)v).ToString("R", CultureInfo.InvariantCulture)); return; }
            if (type.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            if (type.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(type))
            {
                sb.Append('{');
                Indent(sb, pretty, depth + 1);
                sb.Append(pretty ? "\"instanceID\": " : "\"instanceID\":").Append(Object.IsNull((Object)v) ? 0 : ((Object)v).GetInstanceID());
                Indent(sb, pretty, depth);
                sb.Append('}');
                return;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                int n = 0;
                if (v != null)
                    foreach (var e in (IEnumerable)v)
                    {
                        if (n++ > 0) sb.Append(',');
                        Indent(sb, pretty, depth + 1);
                        WriteValue(sb, e, elem, pretty, depth + 1);
                    }
                if (n > 0) Indent(sb, pretty, depth);
                sb.Append(']');
                return;
            }
            WriteObject(sb, v ?? Activator.CreateInstance(type, true), pretty, depth);
        }

        static void WriteFloat(StringBuilder sb, string s)
        {
            sb.Append(s);
            if (s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0) sb.Append(".0");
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

        // Reading ----------------------------------------------------------------------------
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
            if (type == typeof(bool))
            {
                if (kind == JsonValueKind.True || kind == JsonValueKind.False) return el.GetBoolean();
                return kind == JsonValueKind.Number ? el.GetDouble() != 0 : Keep;
            }
            if (type.IsEnum || type.IsPrimitive)
            {
                if (kind != JsonValueKind.Number) return Keep;
                if (type.IsEnum) return Enum.ToObject(type, el.TryGetInt64(out var l) ? l : (long)el.GetDouble());
                if (type == typeof(float) || type == typeof(double)) return Convert.ChangeType(el.GetDouble(), type, CultureInfo.InvariantCulture);
                return Convert.ChangeType(el.TryGetInt64(out var i) ? i : (long)el.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Keep;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (kind != JsonValueKind.Array) return Keep;
                var elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (var e in el.EnumerateArray())
                {
                    var v = ReadValue(e, elem, null);
                    list.Add(v == Keep ? Default(elem) : v);
                }
                if (!type.IsArray) return list;
                var arr = Array.CreateInstance(elem, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (kind != JsonValueKind.Object) return Keep;
            var target = existing ?? Activator.CreateInstance(type, true);
            ReadInto(target, el);
            return target;
        }

        static object Default(Type t) =>
            t == typeof(string) ? "" : t.IsValueType || typeof(Object).IsAssignableFrom(t) ? (t.IsValueType ? Activator.CreateInstance(t) : null) : Activator.CreateInstance(t, true);
    }
}
