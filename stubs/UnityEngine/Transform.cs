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
        internal Vector3 localEuler;

        internal virtual void CopyFrom(Transform src)
        {
            localPosition = src.localPosition;
            localEuler = src.localEuler;
            localScale = src.localScale;
        }

        // Hierarchy ------------------------------------------------------------------------
        public Transform parent => parentTransform;

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            Vector3 world = position, worldEuler = AddedEuler();
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            // World scale is not kept, because localScale stays as it was, whereas Unity also
            // adjusts localScale so the world scale stays the same.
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
        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            // Parents' rotation and scale are ignored, so a parent at (10, 0, 0) turned 90° puts a
            // child at local (1, 0, 0) at (11, 0, 0), where Unity would rotate the offset.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        /// <summary>
        /// Rotations combine by adding Euler angles per axis, which matches Unity's quaternion
        /// product only when the turns share one axis.
        /// </summary>
        Vector3 AddedEuler() => parentTransform == null ? localEuler : parentTransform.AddedEuler() + localEuler;

        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
        static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));

        public Vector3 eulerAngles
        {
            get => Wrap(AddedEuler());
            set => localEuler = value - (parentTransform == null ? Vector3.zero : parentTransform.AddedEuler());
        }

        public Quaternion rotation { get => Quaternion.Euler(AddedEuler()); set => eulerAngles = value.eulerAngles; }

        /// <summary>
        /// No rotation is applied, while Unity's TransformPoint rotates the point too.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
    }

    /// <summary>Its pivot is its centre.</summary>
    public sealed class RectTransform : Transform
    {
        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r) sizeDelta = r.sizeDelta;
        }

        /// <summary>The position of the pivot relative to the anchors: here the local x, y.</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        public Vector2 offsetMin => anchoredPosition - sizeDelta * 0.5f;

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
