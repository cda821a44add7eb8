// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, sibling order, positions
// (world = parents' offsets added), scale, euler rotation; rect from sizeDelta. No layout pass.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Vector3 localEuler;
        internal Vector3 scale = new Vector3(1, 1, 1);

        internal virtual void CopyFrom(Transform src)
        {
            localPos = src.localPos;
            localEuler = src.localEuler;
            scale = src.scale;
        }

        // Hierarchy ------------------------------------------------------------------------
        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            Vector3 world = position, worldEuler = AddedEuler();
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                localEuler = worldEuler - (p == null ? Vector3.zero : p.AddedEuler());
            }
            if (!gameObject.isAsset) Runtime.Refresh(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Position, scale, rotation --------------------------------------------------------
        public Vector3 localPosition { get => localPos; set => localPos = value; }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.position + localPos;
            set => localPos = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        Vector3 AddedEuler() => parentTransform == null ? localEuler : parentTransform.AddedEuler() + localEuler;

        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
        static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));

        public Vector3 eulerAngles
        {
            get => Wrap(AddedEuler());
            set => localEuler = value - (parentTransform == null ? Vector3.zero : parentTransform.AddedEuler());
        }

        public Quaternion rotation { get => Quaternion.Euler(AddedEuler()); set => eulerAngles = value.eulerAngles; }

        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100, 100);
        internal Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), pivotValue = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r) { size = r.size; min = r.min; max = r.max; pivotValue = r.pivotValue; }
        }

        /// <summary>The position of the pivot relative to the anchors: here the local x, y.</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }

        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 anchorMin { get => min; set => min = value; }
        public Vector2 anchorMax { get => max; set => max = value; }
        public Vector2 pivot { get => pivotValue; set => pivotValue = value; }

        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);

        public Rect rect => new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);

        public Vector2 offsetMin
        {
            get => anchoredPosition - Mul(size, pivotValue);
            set
            {
                var hi = offsetMax;
                size = hi - value;
                anchoredPosition = value + Mul(size, pivotValue);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Mul(size, new Vector2(1 - pivotValue.x, 1 - pivotValue.y));
            set
            {
                var lo = offsetMin;
                size = value - lo;
                anchoredPosition = lo + Mul(size, pivotValue);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0));
        }
    }
}
