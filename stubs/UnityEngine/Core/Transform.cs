// Stand-in for UnityEngine.Transform, RectTransform (a layout-free model) and RectTransformUtility.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentRef;
        Vector3 localPos;
        Quaternion localRot = new Quaternion(0, 0, 0, 1);
        Vector3 localScl = new Vector3(1, 1, 1);

        public Transform parent => parentRef;

        /// <summary>
        /// worldPositionStays is ignored: local values are kept, so the world pose follows the new
        /// parent, whereas Unity adjusts the local values to keep the world pose when it is true.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentRef))
            {
                return;
            }
            Link(p);
            Engine.SyncTree(gameObject);
        }

        internal void Link(Transform p)
        {
            var go = gameObject;
            if (parentRef == null)
            {
                go.sceneData.roots.Remove(go);
            }
            else
            {
                parentRef.children.Remove(this);
            }
            parentRef = p;
            if (p == null)
            {
                go.sceneData.roots.Add(go);
            }
            else
            {
                p.children.Add(this);
                go.MoveToScene(p.gameObject.sceneData);
            }
        }

        internal virtual void CopyFrom(Transform original)
        {
            (localPos, localRot, localScl) = (original.localPos, original.localRot, original.localScl);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value;
        }

        /// <summary>
        /// Moving, rotating or scaling never sets this flag in the stub, whereas Unity sets it to
        /// true whenever the transform changes.
        /// </summary>
        public bool hasChanged { get; set; }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        public Vector3 position
        {
            get => parentRef == null ? localPos : parentRef.TransformPoint(localPos);
            set => localPos = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? localRot : parentRef.rotation * localRot;
            set => localRot = parentRef == null ? value : Conj(parentRef.rotation) * value;
        }

        public Vector3 lossyScale => parentRef == null ? localScl : Scale(parentRef.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPos + Rotate(localRot, Scale(localScl, p));
            return parentRef == null ? local : parentRef.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = parentRef == null ? p : parentRef.InverseTransformPoint(p);
            return Div(Rotate(Conj(localRot), local - localPos), localScl);
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

        static Quaternion Conj(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Conj(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical,
        }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        internal override void CopyFrom(Transform original)
        {
            base.CopyFrom(original);
            var o = (RectTransform)original;
            (pivot, sizeDelta) = (o.pivot, o.sizeDelta);
        }

        // Anchors sit at the centre of the parent's rect.
        Vector2 AnchorReference
        {
            get
            {
                var p = parent is RectTransform r ? r.rect : new Rect(0, 0, 0, 0);
                return new Vector2(p.x + p.width / 2, p.y + p.height / 2);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                var reference = AnchorReference;
                return new Vector2(localPosition.x - reference.x, localPosition.y - reference.y);
            }
            set
            {
                var reference = AnchorReference;
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public Vector2 offsetMin
        {
            get => new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y);
            set
            {
                var current = offsetMin;
                float dx = value.x - current.x, dy = value.y - current.y;
                var position = anchoredPosition;
                sizeDelta = new Vector2(sizeDelta.x - dx, sizeDelta.y - dy);
                anchoredPosition = new Vector2(position.x + dx * (1 - pivot.x), position.y + dy * (1 - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get => new Vector2(anchoredPosition.x + sizeDelta.x * (1 - pivot.x), anchoredPosition.y + sizeDelta.y * (1 - pivot.y));
            set
            {
                var current = offsetMax;
                float dx = value.x - current.x, dy = value.y - current.y;
                var position = anchoredPosition;
                sizeDelta = new Vector2(sizeDelta.x + dx, sizeDelta.y + dy);
                anchoredPosition = new Vector2(position.x + dx * pivot.x, position.y + dy * pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);

        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y, 0));
            corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
            corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the result is always true, whereas Unity projects through the
        /// camera and returns false when the point does not hit the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            var screen = cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
            return new Vector2(screen.x, screen.y);
        }
    }
}
