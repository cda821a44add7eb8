// Stand-in for UnityEngine.Object: names, ids, null-once-destroyed, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value ?? ""; }

        public int GetInstanceID() => id;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => id;

        // Instantiate ---------------------------------------------------------------------
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

        /// <summary>At the end of the frame. The game destroys only GameObjects.</summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects are queued, so passing a component throws an invalid cast here,
            // while Unity's Destroy also removes a single component or asset.
            if (!IsNull(obj)) Runtime.toDestroy.Add((GameObject)obj);
        }

        /// <summary>The game keeps only GameObjects.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // A component throws an invalid cast here, whereas Unity keeps the component's
            // GameObject.
            var go = (GameObject)target;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.kept = true;
        }

        // Find: live scene objects on active GameObjects, in creation order --------------------
        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in Runtime.ActiveComponents())
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var c in Runtime.ActiveComponents())
                if (c is T t) list.Add(t);
            return list.ToArray();
        }
    }
}
