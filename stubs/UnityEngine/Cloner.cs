// Stand-in for the engine's Instantiate: copies a whole GameObject tree and the serialized
// fields of its components, pointing references inside the tree at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The original is a GameObject or a component (the game instantiates nothing else).</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<GameObject>();
            var pairs = new List<(Component from, Component to)>();
            var root = CloneTree(src, null, map, made, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
                if (!(from is Transform)) CopyFields(from, to, map, 0);
            }
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (!Runtime.building)
                foreach (var go in made) Runtime.RefreshOne(go);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made, List<(Component, Component)> pairs)
        {
            var t = src.transform is RectTransform ? new RectTransform() : new Transform();
            var go = new GameObject(src.name, t);
            go.tag = src.tag;
            go.activeSelf = src.activeSelf;
            t.CopyFrom(src.transform);
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            made.Add(go);
            map[src] = go;
            map[src.transform] = t;
            pairs.Add((src.transform, t));
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Runtime.Attach(go, copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, t, map, made, pairs);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (var t = from.GetType(); t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                     && t != typeof(Component); t = t.BaseType)
            {
                bool all = t.Assembly == engine;
                foreach (var f in t.GetFields(Fields))
                    if (all || IsSerialized(f))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth + 1));
            }
        }

        /// <summary>For an instance field: public or [SerializeField], not readonly or [NonSerialized], of a type Unity serializes.</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializable(f.FieldType, true);
        }

        static bool IsSerializable(Type t, bool allowContainer)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return allowContainer && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowContainer && IsSerializable(t.GetGenericArguments()[0], false);
            if (t.Assembly == engine) return true;
            if (t.IsAbstract || t.IsInterface) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null value stays null in the clone. Unity's serializer instead gives a null
            // string, array, list or [Serializable] class field an empty value.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate d) return Remap(d, map);
            if (depth > 10) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.Assembly != engine && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object n;
            // The copy is built as the value's runtime type, so a subclass held in a
            // [Serializable] field stays that subclass. Unity's serializer, without
            // [SerializeReference], rebuilds the field as its declared type.
            try { n = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, n, map, depth);
            return n;
        }

        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var one in d.GetInvocationList())
            {
                var nd = one;
                if (one.Target is Object target && map.TryGetValue(target, out var nt))
                    nd = Delegate.CreateDelegate(one.GetType(), nt, one.Method);
                result = Delegate.Combine(result, nd);
            }
            return result;
        }
    }
}
